using UnityEngine;

/// <summary>
///  Player win state: falls to the ground if in the air, then the win pose.
/// </summary>
public class PlayerWinState : BasicState
{
	#region FIELDS
	private PlayerControl _parent;

	// gravity in units/s
	private float gravity;

	private Vector2 _velocity = Vector2.zero;
	#endregion

	#region FUNCTION

	public PlayerWinState (PlayerControl fighter)
	{
		gravity = 500;
		_stateID = StateID.NullStateID;
		_parent = fighter;
	}

	public override void EnterState ()
	{
		SingletonMono<GameManager>.I.isWin = true;
		_velocity = Vector2.zero;
		_parent.StopFacingEnemy ();
		if (_parent.moveHandler.isGrounded) {
			_parent.animator.Play (AnimationIndex.WIN);
		} else {
			_parent.animator.Play (AnimationIndex.MOVE_DOWN);
		}
	}

	public override void ExcuseState ()
	{
		if (!_parent.moveHandler.isGrounded) {
			_velocity.y -= gravity * Time.deltaTime;
			_parent.moveHandler.move (_velocity * Time.deltaTime);
			_velocity = _parent.moveHandler.velocity;
		}
		if (_parent.moveHandler.becameGroundedThisFrame) {
			_parent.animator.Play (AnimationIndex.WIN);
		}
	}

	/// <summary>
	/// In survival a new opponent comes in: once it starts to fight, so does the player.
	/// </summary>
	public override void CheckNextState ()
	{
		if (!_parent._oppenent.isDead && _parent._oppenent.stateID != StateID.NullStateID) {
			_parent.ChangeState (_parent.idleState);
		}
	}
	#endregion
}
