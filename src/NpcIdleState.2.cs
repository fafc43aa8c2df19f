/*
 * Idle state for an NPC: it plays the idle animation, turns the NPC to face the enemy every update
 * and lets the AI choose the next state.
 */
using UnityEngine;

public class NpcIdleState : BasicState {
    private NpcControl _parent;
	public override void EnterState()
	{
		_parent.animator.Play(AnimationIndex.IDLE);
	}
	public override void ExitState()
	{
	}

	public override void ExcuseState()
	{
		_parent.UpdateFacingEnemy();
	}
	public override void CheckNextState()
	{
		_parent.aiControl.IdleStateThinking();
	}
}
