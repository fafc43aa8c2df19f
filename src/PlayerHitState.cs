/*
 * Player hard-hit reaction. EnterState marks the player open to a dash attack, lowers the sprite
 * sorting order to 0 and sets a push away from the opponent at hitData.pushForce; ReloadState
 * re-applies the hit. ExitState clears the dash-attack flag and sets the sorting order to 2.
 * CheckNextState only switches to the dead state.
 */
using UnityEngine;

public class PlayerHitState : BasicState {
    private PlayerControl _parent;
	public HitData hitData;
	public Vector2 hitDirection;

	private float _runStateTime;
	private float _hitSpeed;

	public override void ReloadState(ReloadStateParam reloadData = null)
	{
		_parent.ForceFacingEnemy();
		_parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);

		_parent.animator.Play(AnimationIndex.HIT_HARD);
		_parent.UpdateFacingEnemy();

		// For example, if GetOpDirection returns (1,0), hitDirection becomes (-1,0).
		hitDirection = _parent.GetOpDirection() * -1;
		_hitSpeed = hitData.pushForce;
		_runStateTime = 0f;
	}

	public override void CheckNextState()
	{
		if (_parent.isDead)
		{
			_parent.ChangeState(_parent.deadState);
		}
	}

	public override void ExitState()
	{
		_parent.canBeDashAtk = false;
		_parent.ghostEffect.StopGhostFx();
		_parent.ghostEffect.SetSprSortingOrder(2);
	}

	public override void EnterState()
	{
		_parent.canBeDashAtk = true;

		_parent.ForceFacingEnemy();
		_parent.animator.Play(AnimationIndex.HIT_HARD);
		_parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
		_parent.ghostEffect.SetSprSortingOrder(0);
		_hitSpeed = hitData.pushForce;
		_runStateTime = 0f;
		hitDirection = _parent.GetOpDirection() * -1;
	}
}
