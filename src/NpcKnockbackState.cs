/*
 * Pushes an NPC along hitDirection while the run time is below hitData.moveTime, with friction
 * slowing the push. The vertical hit animation is played only for vertical hits.
 */
using UnityEngine;

public class NpcKnockbackState : BasicState {
    private NpcControl _parent;

	public HitData hitData;
	public Vector2 hitDirection;

	private float _runStateTime;
	private float _hitSpeed;

	public override void ExcuseState()
	{
		if (_runStateTime < hitData.moveTime)
		{
			_parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);
			if (_hitSpeed > -688f)
			{
				// Speed decays in proportion to itself. For example, speed 10, friction 2 and a
				// 0.1 s frame give 10 - 2*10*0.1 = 8.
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
		_parent.ghostEffect.SetSprSortingOrder(1);
	}

	public override void EnterState()
	{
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
}
