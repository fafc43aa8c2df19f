/*
 * Puts an NPC into a hard-hit reaction. It marks the NPC as open to a dash attack, shows the ghost
 * trail and pushes it away from the opponent at hitData.pushForce. EnterState also stops the AI's
 * current task; ReloadState re-applies the hit without doing so. CheckNextState only switches to
 * the dead state.
 */
using UnityEngine;

public class NpcDashHitState : BasicState {
    private NpcControl _parent;

	public HitData hitData;
	public Vector2 hitDirection;

	private float _runStateTime;
	private float _hitSpeed;

	public override void ExitState()
	{
		_parent.canBeDashAtk = false;
		_parent.ghostEffect.StopGhostFx();
		// Restores the sorting order to 1 after EnterState lowered it to 0.
		_parent.ghostEffect.SetSprSortingOrder(1);
	}

	public override void ReloadState(ReloadStateParam reloadData = null)
	{

		_parent.ForceFacingEnemy();
		_parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);

		_parent.animator.Play(AnimationIndex.HIT_HARD);
		_parent.UpdateFacingEnemy();

		// Negating the opponent direction points the push away from the opponent.
		hitDirection = _parent.GetOpDirection()*-1;
		_hitSpeed = hitData.pushForce;
		_runStateTime = 0f;

	}

	public override void EnterState()
	{
		_parent.canBeDashAtk = true;

		_parent.ForceFacingEnemy();
		_parent.animator.Play(AnimationIndex.HIT_HARD);
		_parent.ghostEffect.SetSprSortingOrder(0);
		_parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
		_hitSpeed = hitData.pushForce;
		_runStateTime = 0f;
		hitDirection = _parent.GetOpDirection()*-1;
		
		_parent.aiControl.ForceStopTask();
	}

	public override void CheckNextState()
	{
		if (_parent.isDead)
		{
			_parent.ChangeState(_parent.deadState);
		}
	}
}
