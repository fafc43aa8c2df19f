/*
 * Drives one hit of an NPC's melee combo, chosen by a combo index fixed at construction. LoadData
 * pulls that hit's tuning from the fighter's current power data. EnterState resets the timers and
 * plays the matching animation. ExcuseState then lunges along the attack direction with falling
 * speed, and CheckNextState returns to idle after endTime or asks the AI once what to do after
 * changeTime. ReloadState passes in whether the hit connected or was blocked, which stops the
 * lunge and lets ExitState recover KI.
 */
using UnityEngine;

public class NPCAtkComboState : BasicState
{
    private AtkStateData stateData;

    private float _atkSpeed;
    private int _comboIndex;
    private bool _isHitOP;
    private bool _isHitBlock;
    private float _runStateTime;
    private Vector2 _atkDirection = Vector2.zero;
    private NpcControl _parent;

    private bool isAiThinking;

    public NPCAtkComboState(NpcControl fighter, int comboIndex)
    {
        _stateID = StateID.AtkComboStateID;
        this._parent = fighter;
        this._comboIndex = comboIndex;
    }

    public override void ExcuseState()
    {
        // The lunge stops once the hit lands or is blocked, or once moveTime has passed, and the
        // ghost trail is switched off from then on.
        if (!this._isHitOP && !this._isHitBlock && _runStateTime < this.stateData.moveTime)
        {
            Vector2 movement = this._atkDirection * this._atkSpeed * Time.deltaTime;
            this._parent.moveHandler.moveATK(movement);

            //hãm speed nhận vật theo thời gian
            if (this._atkSpeed > 0)
            {
                // Linear deceleration: with spdMax 600 and friction 2000, about 33 is lost per
                // 1/60 s frame, so the lunge stops after roughly 0.3 s.
                this._atkSpeed = this._atkSpeed - this.stateData.friction * Time.deltaTime;
            }
            else
            {
                this._atkSpeed = 0;
            }
        }
        else
        {
            this._parent.ghostEffect.StopGhostFx();
        }

        this._runStateTime += Time.deltaTime;
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        AtkReloadParam atkData = reloadData as AtkReloadParam;
        this._isHitOP = atkData.isHitOP;
        this._isHitBlock = atkData.isHitBlock;
    }

    public override void EnterState()
    {
        this.isAiThinking = false;
        this._runStateTime = 0;
        this._atkSpeed = this.stateData.spdMax;
        this._atkDirection = this._parent.GetAtkDirection();
        this._isHitOP = false;
        this._isHitBlock = false;

        // Only indices 0 to 3 start an animation; any other index leaves the previous one playing.
        switch (this._comboIndex)
        {
            case 0:
                this._parent.animator.Play(AnimationIndex.ATK_COMBO_0);
                break;
            case 1:
                this._parent.animator.Play(AnimationIndex.ATK_COMBO_1);
                break;
            case 2:
                this._parent.animator.Play(AnimationIndex.ATK_COMBO_2);
                break;
            case 3:
                this._parent.animator.Play(AnimationIndex.ATK_COMBO_3);
                break;
        }

        this._parent.UpdateFacingEnemy();
        this._parent.ghostEffect.RunGhostFx(this._parent.currentPowerData.ghostColor);
        this._parent.audioHandle.PlaySound(this.stateData.atkSound);
    }

    public override void CheckNextState()
    {
        if (_runStateTime > this.stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
            return;
        }

        // isAiThinking makes the AI decision fire once per entry; EnterState clears it.
        if (_runStateTime > this.stateData.changeTime && !this.isAiThinking)
        {
            this.isAiThinking = true;
            this._parent.aiControl.AtkComboThinking(this._comboIndex, this._isHitOP, this._isHitBlock);
        }
    }

    public override void ExitState()
    {
        // KI is recovered only for hits that connected, and only while it is below the current
        // form's maximum.
        if (this._isHitOP && this._parent.KI < this._parent.currentPowerData.maxKI)
        {
            this._parent.RecoveryKI();
        }
        this._parent.ghostEffect.StopGhostFx();
    }

    public override void LoadData()
    {
        // stateData must be loaded before EnterState or ExcuseState read spdMax, friction and the
        // timings from it.
        this.stateData = this._parent.currentPowerData.atkData[this._comboIndex];
    }
}
