/*
 * Lets an NPC either charge KI or transform to the next power level. On entry, full KI triggers a
 * transformation unless the fighter is already at the top level; otherwise the charge animation
 * starts. After a wait the aura turns on and KI rises at recoverySpd until it reaches the maximum.
 * The AI is consulted on every check and told whether KI is full.
 */
using UnityEngine;

public class NPCChargeEnergyState : BasicState
{
    private NpcControl _parent;
    private bool isActiveCharge;
    private float waitTime;

    private bool isMaxKi;

    public override void EnterState()
    {
        this.isMaxKi = false;

        // With full KI and levels left, this costs 50 KI and raises the level. currentPowerData is
        // read after PowerUpLevel, so the colour and tranformTime come from the new level.
        if (this._parent.KI >= this._parent.currentPowerData.maxKI)
        {
            if (this._parent.isMaxPowerLevel)
            {
                this.isMaxKi = true;
                this._parent.animator.Play(AnimationIndex.IDLE);
                return;
            }
            this._parent.KI -= 50;
            this._parent.PowerUpLevel();
            this._parent.effectSpam.ShowAuraTranform(true, this._parent.currentPowerData.kiColor);
            _parent.animator.Play(AnimationIndex.TRANSFORM);
            _parent.audioHandle.PlaySound(SoundIndex.TRANSFORM);
            this._parent.effectSpam.ActiveSuperAuraFX();

            this.waitTime = this._parent.currentPowerData.chargeEnergyData.tranformTime;
            this.isActiveCharge = false;
        }
        else
        {
            _parent.animator.Play(AnimationIndex.CHARGE);
            this.waitTime = this._parent.currentPowerData.chargeEnergyData.waitTime;
            this.isActiveCharge = false;
        }
    }

    public NPCChargeEnergyState(NpcControl fighter)
    {
        _stateID = StateID.ChargeEnergyStateID;
        this._parent = fighter;
    }

    public override void ExcuseState()
    {
        if (!this.isMaxKi)
        {
            if (!isActiveCharge)
            {
                // waitTime is decremented after the check, so charging switches on in the first
                // frame after it goes negative.
                if (this.waitTime < 0)
                {
                    isActiveCharge = true;
                    SingletonMono<CameraFxHandle>.I.ShakeNormal();
                    _parent.animator.Play(AnimationIndex.CHARGE);
                    this._parent.effectSpam.ShowAuraTranform(false, Color.white);
                    this._parent.effectSpam.ShowAura(true, _parent.moveHandler.isGrounded,this._parent.currentPowerData.kiColor);
                }
                this.waitTime -= Time.deltaTime;
            }
            else
            {
                if (this._parent.KI < this._parent.currentPowerData.maxKI)
                {
                    // With recoverySpd 20 at 60 fps, each frame adds about 0.33 KI, so charging
                    // from 0 to 100 takes 5 s.
                    this._parent.KI += Time.deltaTime * this._parent.currentPowerData.chargeEnergyData.recoverySpd;
                }
                else
                {
                    this.isMaxKi = true;
                    this._parent.effectSpam.ShowAura(false, true, Color.white);
                    this._parent.animator.Play(AnimationIndex.IDLE);
                }
            }
        }

        this._parent.UpdateFacingEnemy();
    }

    public override void CheckNextState()
    {
        this._parent.aiControl.ChargeEnergyStateThinking(this.isMaxKi);
    }

    /// <summary>
    /// Both auras are hidden on exit, whichever phase the state ended in.
    /// </summary>
    public override void ExitState()
    {
        this._parent.effectSpam.ShowAuraTranform(false, Color.white);
        this._parent.effectSpam.ShowAura(false, true, Color.white);
    }
}
