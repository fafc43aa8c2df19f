/*
 * Plays the block animation until the block input is released, then always goes to idle, even if
 * movement is held; ReloadState only turns the fighter to face the enemy.
 */
using UnityEngine;

/// <summary>
///Player block state.
/// </summary>
public class PlayerBlockState : BasicState
{
	#region FIELDS
	private PlayerControl _parent;
	#endregion

	#region FUNCTION

	public PlayerBlockState (PlayerControl fighter)
	{
		_stateID = StateID.BlockStateID;
		_parent = fighter;
	}

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
    }

    public override void EnterState()
	{
		//Sound
		_parent.audioHandle.PlaySound (SoundIndex.JUMP);
		_parent.animator.Play(AnimationIndex.BLOCK);
	}

	public override void CheckNextState ()
	{
		// CHECK FOR BLOCK RELEASE
		if (!_parent.inputCtr.blockHold) {
			_parent.ChangeState (_parent.idleState);
		}
	}

	public override void ExitState ()
	{
	}

	#endregion
}
