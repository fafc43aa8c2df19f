/*
 * Handles light hit-stun for an NPC. It plays a vertical or horizontal hit animation, slides away
 * from the opponent with falling speed for moveTime, and ends the AI task after stunTime unless
 * the fighter is dead. ReloadState restarts it on a repeat hit without calling ForceStopTask
 * again.
 */
using UnityEngine;

public class NPCHitNormalState : BasicState
{
    private NpcControl _parent;
    private float _runStateTime;
    private float _hitSpeed;

    /// <summary>
    /// Set from outside before EnterState, which reads it for the animation choice and the push.
    /// </summary>
    public HitData hitData;
    public Vector2 hitDirection;

    public NPCHitNormalState(NpcControl fighter)
    {
        _stateID = StateID.HitNormalStateID;
        this._parent = fighter;
    }

    public override void EnterState()
    {
        this._parent.ForceFacingEnemy();
        // Any hitDirection other than Vertical or Horizontal leaves the current animation playing.
        if (this.hitData.hitDirection == HitDirection.Vertical)
        {
            this._parent.animator.Play(AnimationIndex.HIT_NORMAL_0);
        }
        else if (this.hitData.hitDirection == HitDirection.Horizontal)
        {
            this._parent.animator.Play(AnimationIndex.HIT_NORMAL_1);
        }

        this.hitDirection = this._parent.GetOpDirection() * -1;

        this._hitSpeed = this.hitData.pushForce;

        this._runStateTime = 0;
        // The sorting order is 0 while stunned and is put back to 1 in ExitState.
        this._parent.ghostEffect.SetSprSortingOrder(0);
        this._parent.aiControl.ForceStopTask();
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        this._parent.ForceFacingEnemy();
        if (this.hitData.hitDirection == HitDirection.Vertical)
        {
            this._parent.animator.Play(AnimationIndex.HIT_NORMAL_0);
        }
        else if (this.hitData.hitDirection == HitDirection.Horizontal)
        {
            this._parent.animator.Play(AnimationIndex.HIT_NORMAL_1);
        }

        this.hitDirection = this._parent.GetOpDirection() * -1;

        this._hitSpeed = this.hitData.pushForce;

        this._runStateTime = 0;
    }

    public override void ExcuseState()
    {
        if (this._runStateTime < this.hitData.moveTime)
        {
            this._parent.moveHandler.move(this.hitDirection * this._hitSpeed * Time.deltaTime);

            //hãm speed nhận vật theo thời gian
            if (this._hitSpeed > 0)
            {
                // With pushForce 300 and friction 6, the first 1/60 s frame drops the speed to
                // 270.
                this._hitSpeed = this._hitSpeed - this.hitData.friction * this._hitSpeed * Time.deltaTime;
            }
            else
            {
                this._hitSpeed = 0;
            }
        }

        this._runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // Death is checked first, so a fatal hit skips the rest of the stun.
        if (this._parent.isDead)
        {
            _parent.ChangeState(_parent.deadState);
        }
        else if (_runStateTime > this.hitData.stunTime)
        {
            this._parent.aiControl.EndCurrentTask();
        }
    }

    public override void ExitState()
    {
        this._parent.ghostEffect.SetSprSortingOrder(1);
    }
}
