/*
 * Moves the fighter from directional input. Each frame velocity is eased toward input times
 * moveSpeed and passed to moveHandler.move, then replaced by moveHandler.velocity so collision
 * results feed the next frame. Vertical target speed gets 50 extra when moving vertically toward
 * the opponent. Animation follows the larger input axis and facing, and grounded dust effects
 * share one cooldown timer. CheckNextState uses idle's priority order but returns to idle once
 * both axes are zero.
 */
using UnityEngine;

/// <summary>
///  Player move state.
/// </summary>

public class PlayerMoveState : BasicState
{
    #region FIELDS

    private PlayerControl _parent;

	private Vector2 _velocity = Vector2.zero;

	private float smoothedMovementFactor = 20f;

	private Vector2 moveSpeed;

	private float timeSpamFX;

    #endregion

    #region FUNCTION

	public override void EnterState()
	{
		_velocity = _parent.moveHandler.velocity;
	}

	public override void LoadData ()
	{
		moveSpeed = _parent.currentPowerData.moveSpd;
	}

    public override void ExcuseState()
    {        
		// Lerp clamps its factor at 1, so at deltaTime 0.02 the factor is 0.4 and speed goes from
		// 0 to 80 toward 200; at 0.05 s or longer it jumps straight to the target.
		_velocity.x = Mathf.Lerp(_velocity.x, _parent.inputCtr.moveX * moveSpeed.x, Time.deltaTime * smoothedMovementFactor);
		Vector3 direction = _parent.GetOpDirection ();
		// Both branches add 50 when the vertical input has the same sign as the opponent's
		// vertical direction.
		if (direction.y < 0 && _parent.inputCtr.moveY < 0) {
			_velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);
		} else if (direction.y > 0 && _parent.inputCtr.moveY > 0) {
			_velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);
		} else {
			_velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * moveSpeed.y, Time.deltaTime * smoothedMovementFactor);
		}

		_parent.moveHandler.move(_velocity * Time.deltaTime);
		// grab our current _velocity to use as a base for all calculations
		_velocity = _parent.moveHandler.velocity;

		_parent.UpdateFacingEnemy();
		UpdateAnimation ();
    }

	private void UpdateAnimation()
	{
		// Ties go to the horizontal branch; with both axes zero no animation is changed.
		if (Mathf.Abs (_parent.inputCtr.moveX) >= Mathf.Abs (_parent.inputCtr.moveY)) {
			if (_parent.inputCtr.moveX > 0) {
				if (_parent.isFacingRight) {
					_parent.animator.Play (AnimationIndex.MOVE_FORWARD);
					SpawmMoveForwardFX (false);
				} else {
					_parent.animator.Play (AnimationIndex.MOVE_BACK);
					SpawmMoveBackFX ();
				}
			} else if (_parent.inputCtr.moveX < 0) {
				if (!_parent.isFacingRight) {
					_parent.animator.Play (AnimationIndex.MOVE_FORWARD);
					SpawmMoveForwardFX (true);
				} else {
					_parent.animator.Play (AnimationIndex.MOVE_BACK);
					SpawmMoveBackFX ();
				}
			}
		} else {
			if (_parent.inputCtr.moveY > 0) {
				_parent.animator.Play (AnimationIndex.MOVE_UP);
			}
			if (_parent.inputCtr.moveY < 0) {
				// Pressing down while grounded shows idle rather than the descend animation.
				if (_parent.moveHandler.isGrounded) {
					_parent.animator.Play (AnimationIndex.IDLE);
				} else {
					_parent.animator.Play (AnimationIndex.MOVE_DOWN);
				}
			}
		}

		if (_parent.moveHandler.becameGroundedThisFrame) {
			_parent.effectSpam.SpawnJumpFX ();
		}

		// The timer keeps counting below zero's threshold only once; spawns happen when it is
		// negative and reset it to 0.1 s for forward dust or 0.2 s for back smoke.
		if (timeSpamFX >= 0) {
			timeSpamFX -= Time.deltaTime;
		}
	}

	private void SpawmMoveForwardFX(bool isFlip)
	{
		if (_parent.moveHandler.isGrounded && timeSpamFX < 0) {
			_parent.effectSpam.SpawnMoveFX (isFlip);
			timeSpamFX = 0.1f;
		}
	}

	private void SpawmMoveBackFX()
	{
		if (_parent.moveHandler.isGrounded && timeSpamFX < 0) {
			_parent.effectSpam.SpawnSmokeFX ();
			timeSpamFX = 0.2f;
		}
	}

	public override void CheckNextState()
	{
		// CHECK FOR DEFEND
		if (_parent.inputCtr.blockHold) {
			_parent.ChangeState (_parent.blockState);
		} 
		// CHECK FOR CHARGE ABILITY
		else if (_parent.inputCtr.charge) {
			_parent.ChangeState (_parent.chargeEnergyState);
		} 
		// CHECK FOR ULTIMATE
		else if (_parent.inputCtr.ki) {
			if (_parent.normalMoveState.CanEnterState ()) {
				_parent.ChangeState (_parent.normalMoveState);
			}
		} 
		// CHECK FOR ATTACK
		else if (_parent.inputCtr.attack) {
			_parent.ChangeState (_parent.atkComboState [0]);
		} 
		// CHECK FOR DASH ATTACK
		else if (_parent.inputCtr.teleport) {
			if (_parent.dashState.CanEnterState ()) {
				_parent.ChangeState (_parent.dashState);
			}
		} 
		// CHECK FOR EXIT
		else if (_parent.inputCtr.moveX == 0 && _parent.inputCtr.moveY == 0) {
			_parent.ChangeState (_parent.idleState);
		}
	}

    public override void ExitState()
    {                
    }
    #endregion

	public PlayerMoveState (PlayerControl fighter)
	{
		_velocity = Vector2.zero;
		_stateID = StateID.MoveStateID;
		_parent = fighter;
	}
}
