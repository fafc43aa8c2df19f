/*
 * Plays an NPC's win pose. While the NPC is airborne it falls under gravity, and WIN starts either
 * on entry if it is already grounded or on the frame it lands.
 */
using UnityEngine;

public class NpcWinState : BasicState {
    private NpcControl _parent;

	float gravity;
	Vector2 _velocity;

	public override void ExcuseState()
	{
		if (!_parent.moveHandler.isGrounded)
		{
			_velocity.y -= gravity * Time.deltaTime;
			_parent.moveHandler.move(_velocity * Time.deltaTime);
			// Velocity is read back from the move handler, so the result of its move carries into
			// the next frame.
			_velocity = _parent.moveHandler.velocity;
		}
		if (_parent.moveHandler.becameGroundedThisFrame)
		{
			_parent.animator.Play(AnimationIndex.WIN);
		}
	}

	public override void EnterState()
	{
		SingletonMono<GameManager>.I.isWin = false;
		_parent.StopFacingEnemy();
		if (_parent.moveHandler.isGrounded)
		{
			_parent.animator.Play(AnimationIndex.WIN);
		}
	}
}
