/*
 * Pushes the player along hitDirection while the run time is below hitData.moveTime, with friction
 * slowing the push. The sprite sorting order is lowered to 0 on entry and restored to 2 on exit,
 * and the vertical hit animation is played only for vertical hits.
 */
using UnityEngine;

public class PlayerKnockbackState : BasicState {
    private PlayerControl _parent;
    public HitData hitData;
	public Vector2 hitDirection;

	private float _runStateTime;
	private float _hitSpeed;

	public override void EnterState()
	{
		_parent.ghostEffect.SetSprSortingOrder(0);
		_parent.ForceFacingEnemy();
		if (hitData.hitDirection == HitDirection.Vertical)
		{
			_parent.animator.Play(AnimationIndex.HIT_NORMAL_0);
		}
	}

	public override void ReloadState(ReloadStateParam reloadData = null)
	{
		_parent.ForceFacingEnemy();
		if (hitData.hitDirection == HitDirection.Vertical)
		{
			_parent.animator.Play(AnimationIndex.HIT_NORMAL_0);
		}
	}
	public override void ExcuseState()
	{
		if (_runStateTime < hitData.moveTime)
		{
			_parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);
			if (_hitSpeed > -964f)
			{
				// Each frame removes friction*speed*deltaTime. For example, speed 20, friction 5
				// and a 0.05 s frame give 20 - 5 = 15.
				_hitSpeed = _hitSpeed - hitData.friction * _hitSpeed * Time.deltaTime;
			}
		}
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
		_parent.ghostEffect.SetSprSortingOrder(2);
	}
}
