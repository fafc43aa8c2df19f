using UnityEngine;

/// <summary>
///Player dead state.
/// </summary>
public class PlayerDeadState : BasicState
{
	#region FIELDS
	private PlayerControl _parent;

	// gravity in units/s
	private float gravity;
	// friction in units/s
	private float friction;

	private Vector2 _velocity = Vector2.zero;
	#endregion

	#region FUNCTION

	public PlayerDeadState (PlayerControl fighter)
	{
		gravity = 900;
		friction = 300;

		_stateID = StateID.NullStateID;
		_parent = fighter;
	}

	public override void EnterState ()
	{		
		// Dying on the ground plays the death at once; dying in the air first falls, pushed away
		// from the facing direction.
		if (_parent.moveHandler.isGrounded) {
			_parent.animator.Play (AnimationIndex.DEAD);
			_parent.effectSpam.SpawnGroundSmashFX ();
			_parent.UpdateFacingEnemy ();
			//Sound
			_parent.audioHandle.PlaySound (SoundIndex.GROUND_SMASH);

			SingletonMono<InGameGUI>.I.startShowDeadOne = true;
		} else {
			_parent.ghostEffect.RunGhostFx (_parent.currentPowerData.ghostColor);
			_parent.animator.Play (AnimationIndex.FALL);
			if (_parent.isFacingRight) {
				// The fall starts with 500 units/s of horizontal push, and friction brings it down
				// to zero at 300 units/s².
				_velocity.x = -500;
			} else {
				_velocity.x = 500;
			}
		}
	}

	public override void ExcuseState ()
	{
		// do not apply gravity when we're grounded
		if (!_parent.moveHandler.isGrounded) {
			// apply gravity.
			_velocity.y -= gravity * Time.deltaTime;

			// apply friction.
			_velocity.x = Mathf.MoveTowards (_velocity.x, 0, friction * Time.deltaTime);

			_parent.moveHandler.move(_velocity * Time.deltaTime);

			// grab our current _velocity to use as a base for all calculations
			_velocity = _parent.moveHandler.velocity;
		}

		// Landing after an airborne death plays the same death effects the grounded branch plays
		// on entry.
		if (_parent.moveHandler.becameGroundedThisFrame) {
			_parent.ghostEffect.StopGhostFx ();
			_parent.animator.Play (AnimationIndex.DEAD);
			_parent.effectSpam.SpawnGroundSmashFX ();
			_parent.UpdateFacingEnemy ();
			//Sound
			_parent.audioHandle.PlaySound (SoundIndex.GROUND_SMASH);

			SingletonMono<InGameGUI>.I.startShowDeadOne = true;
		}
	}
	#endregion
}
