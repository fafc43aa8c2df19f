/*
 * Heavy-hit knockback; callers must set hitData before entering. The fighter is pushed along the
 * reversed opponent direction at pushForce until moveTime, bouncing off walls and ceiling. On
 * landing it plays the fall animation and effects and stops being open to dash attacks.
 * ReloadState restarts the knockback for a repeated hit. The state moves to dead when the fighter
 * dies, or to idle after stunTime.
 */
using UnityEngine;

/// <summary>
///  Player HitHard state.
/// </summary>
public class PlayerHitHardState : BasicState
{
	#region FIELDS
	private PlayerControl _parent;

	public HitData hitData;

	public Vector2 hitDirection;

	private float _runStateTime;

	private float _hitSpeed;
	#endregion

	#region FUNCTION

	public PlayerHitHardState (PlayerControl fighter)
	{
		_stateID = StateID.HitHardStateID;
		_parent = fighter;
	}

	public override void EnterState ()
	{
		//can be dash attacked while knocked back
		_parent.canBeDashAtk = true;

		//play animator plus hit type anim
		_parent.ForceFacingEnemy ();
		_parent.animator.Play(AnimationIndex.HIT_HARD);
		_parent.ghostEffect.RunGhostFx (_parent.currentPowerData.ghostColor);

		// The sprite sorting order is lowered while hit and set back to 2 in ExitState.
		_parent.ghostEffect.SetSprSortingOrder (0);

		//Init
		_hitSpeed = hitData.pushForce;
		_runStateTime = 0;
		// Multiplying by -1 reverses the vector GetOpDirection returns.
		hitDirection = _parent.GetOpDirection()*-1;
    }

	public override void ReloadState(ReloadStateParam reloadData = null)
	{
		_parent.ForceFacingEnemy ();

		_parent.ghostEffect.RunGhostFx (_parent.currentPowerData.ghostColor);
		_parent.animator.Play(AnimationIndex.HIT_HARD);
		_parent.UpdateFacingEnemy();

		hitDirection = _parent.GetOpDirection()*-1;
		_hitSpeed = hitData.pushForce;
		_runStateTime = 0;
	}

	public override void ExcuseState()
    {
		if (_runStateTime < hitData.moveTime) {
			if (_parent.moveHandler.hitWall) {
				hitDirection.x = -hitDirection.x;
			}
			if (_parent.moveHandler.hitSky) {
				hitDirection.y = -hitDirection.y;
			}
			if (_parent.moveHandler.becameGroundedThisFrame) {
				hitDirection.x = 0;
				_parent.animator.Play (AnimationIndex.DEAD);
				_parent.effectSpam.SpawnGroundSmashFX ();
				_parent.UpdateFacingEnemy ();

				_parent.canBeDashAtk = false;

				//Sound
				_parent.audioHandle.PlaySound (SoundIndex.GROUND_SMASH);
			}

			_parent.moveHandler.move (hitDirection * _hitSpeed * Time.deltaTime);
			if (_hitSpeed > 0) {
				// Decay is proportional to speed; friction 5 at deltaTime 0.02 removes 10% per
				// frame.
				_hitSpeed -= hitData.friction *_hitSpeed * Time.deltaTime;
			} else {
				_hitSpeed = 0;
			}
		} else {
			_parent.ghostEffect.StopGhostFx ();
		}
		_runStateTime += Time.deltaTime;
    }

	public override void CheckNextState()
	{
		// Death is checked first, so it wins over the end of the stun.
		if (_parent.isDead) {
			_parent.ChangeState (_parent.deadState);
		} else if (_runStateTime > hitData.stunTime) {
			_parent.ChangeState (_parent.idleState);
		}
	}

    public override void ExitState()
    {
		_parent.canBeDashAtk = false;
		_parent.ghostEffect.StopGhostFx ();
		_parent.ghostEffect.SetSprSortingOrder (2);
    }
    #endregion
}
