/*
 * Holds the player in the block pose while the block input is held and returns to idle on release.
 * ReloadState only turns the player to face the enemy again.
 */
using UnityEngine;

public class PlayerBlockState2 : BasicState {
    private PlayerControl _parent;
    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
    }
    public override void EnterState()
    {
        _parent.audioHandle.PlaySound(SoundIndex.JUMP);
        _parent.animator.Play(AnimationIndex.BLOCK);
    }
    public override void CheckNextState() {
        if (!_parent.inputCtr.blockHold)
            _parent.ChangeState(_parent.idleState);
     }

	public override void ExitState()
	{
	}
}
