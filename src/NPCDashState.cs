/*
 * Runs a teleport dash attack for an NPC. EnterState, and ResetDash for chained dashes, plays the
 * dash animation and pays kiCost. After waitTime, ExcuseState moves the fighter once to a spot
 * offset from the opponent and picks a dash-attack animation from that offset. From changeTime the
 * AI is consulted on each check, and after endTime the task ends. CanEnterState requires an
 * opponent that can be dash-attacked and enough KI.
 */
using UnityEngine;

public class NPCDashState : BasicState
{
    private NpcControl _parent;
    private DashStateData stateData;
    private float _runStateTime;
    private bool isAtk;

    public NPCDashState(NpcControl fighter)
    {
        _stateID = StateID.DashStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        this.stateData = this._parent.currentPowerData.dashStateData;
    }

    public override void ExcuseState()
    {
        // isAtk makes the reposition happen once per dash; it is cleared on entry and by
        // ResetDash.
        if (!this.isAtk && this._runStateTime > this.stateData.waitTime)
        {
            Vector3 opPos = this._parent._oppenent._trans.position;
            Vector2 offset = this._parent.moveHandler.CalDashPosition(opPos);
            opPos.x += offset.x;
            opPos.y += offset.y;
            this._parent._trans.position = opPos;
            this._parent.UpdateFacingEnemy();

            // The larger offset axis picks the animation. An offset of (-40, 10) is mostly
            // horizontal and negative, so DASH_ATK_FORWARD plays; (5, 30) is vertical and
            // positive, so DASH_ATK_DOWN plays.
            if (Mathf.Abs(offset.x) > Mathf.Abs(offset.y))
            {
                if (offset.x > 0)
                {
                    _parent.animator.Play(AnimationIndex.DASH_ATK_BACK);
                }
                else
                {
                    _parent.animator.Play(AnimationIndex.DASH_ATK_FORWARD);
                }
            }
            else
            {
                if (offset.y > 0)
                {
                    _parent.animator.Play(AnimationIndex.DASH_ATK_DOWN);
                }
                else
                {
                    _parent.animator.Play(AnimationIndex.DASH_ATK_UP);
                }
            }
            this.isAtk = true;
        }
        this._runStateTime += Time.deltaTime;
    }

    public override void EnterState()
    {
        this._parent.animator.Play(AnimationIndex.DASH);
        this._runStateTime = 0;
        this.isAtk = false;
        this._parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
        this._parent.KI -= this.stateData.kiCost;
    }

    /// <summary>
    /// Repeats EnterState's reset so another dash can follow without leaving the state, paying
    /// kiCost again.
    /// </summary>
    public void ResetDash()
    {
        this._parent.animator.Play(AnimationIndex.DASH);
        this._runStateTime = 0;
        this.isAtk = false;
        this._parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
        this._parent.KI -= this.stateData.kiCost;
    }

    public override bool CanEnterState()
    {
        if (this._parent._oppenent.canBeDashAtk && this._parent.KI >= this.stateData.kiCost)
        {
            return true;
        }
        return false;
    }

    public override void CheckNextState()
    {
        if (this._runStateTime > this.stateData.endTime)
        {
            this._parent.aiControl.EndCurrentTask();
        }
        else
        {
            if (this._runStateTime > this.stateData.changeTime)
            {
                this._parent.aiControl.DashAtkThinging();
            }
        }
    }
}
