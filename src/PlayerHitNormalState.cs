/*
 * Light-hit stagger; hitData must be set before EnterState or ReloadState. The fighter is pushed
 * along the reversed opponent direction at pushForce, slowing in proportion to speed, until
 * moveTime. It stays stunned until stunTime, then goes to idle, or to dead if the fighter has
 * died. hitData's direction picks the vertical or horizontal animation; any other value keeps the
 * current one.
 */
using UnityEngine;

/// <summary>
///  Player HitNormal state.
/// </summary>
public class PlayerHitNormalState : BasicState
{
	#region FIELDS
	private PlayerControl _parent;

	public HitData hitData;

	public Vector2 hitDirection;

	private float _runStateTime;

	private float _hitSpeed;
	#endregion

	#region FUNCTION

	public PlayerHitNormalState (PlayerControl fighter)
	{
		_stateID = StateID.HitNormalStateID;
		_parent = fighter;
	}

	public override void EnterState ()
	{
		// The sorting order is lowered while hit and set back to 2 in ExitState.
		_parent.ghostEffect.SetSprSortingOrder (0);

		//play animator plus hit type anim
		_parent.ForceFacingEnemy ();
		if (hitData.hitDirection == HitDirection.Vertical) {
			_parent.animator.Play(AnimationIndex.HIT_NORMAL_0);
		} else if (hitData.hitDirection == HitDirection.Horizontal) {
			_parent.animator.Play(AnimationIndex.HIT_NORMAL_1);
		}

		//Init
		hitDirection = _parent.GetOpDirection()*-1;
		_hitSpeed = hitData.pushForce;
		_runStateTime = 0;
    }

	public override void ReloadState(ReloadStateParam reloadData = null)
	{
		_parent.ForceFacingEnemy ();
		if (hitData.hitDirection == HitDirection.Vertical) {
			_parent.animator.Play(AnimationIndex.HIT_NORMAL_0);
		} else if (hitData.hitDirection == HitDirection.Horizontal) {
			_parent.animator.Play(AnimationIndex.HIT_NORMAL_1);
		}

		hitDirection = _parent.GetOpDirection()*-1;
		_hitSpeed = hitData.pushForce;
		_runStateTime = 0;
	}

	public override void ExcuseState()
    {
		if (_runStateTime < hitData.moveTime) {
			_parent.moveHandler.move (hitDirection * _hitSpeed * Time.deltaTime);

			if (_hitSpeed > 0) {
				// With friction 4 at deltaTime 0.025, speed loses 10% each frame.
				_hitSpeed -= hitData.friction *_hitSpeed * Time.deltaTime;
			} else {
				_hitSpeed = 0;
			}
		}
		_runStateTime += Time.deltaTime;
    }

	public override void CheckNextState()
	{
		if (_parent.isDead) {
			_parent.ChangeState (_parent.deadState);
		} else if (_runStateTime > hitData.stunTime) {
			_parent.ChangeState (_parent.idleState);
		}
	}

    public override void ExitState()
    {
		_parent.ghostEffect.SetSprSortingOrder (2);
    }
    #endregion
}
