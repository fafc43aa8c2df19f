/*
 * Handles heavy hit-stun for an NPC. The fighter is knocked away from the opponent at pushForce,
 * bouncing off walls and the ceiling and landing with a ground smash. It stays open to dash
 * attacks until it lands or leaves the state. The AI task ends when stunTime passes, or the dead
 * state takes over if the fighter has died, and ReloadState restarts the knockback on a repeat
 * hit.
 */
using UnityEngine;

public class NPCHitHardState : BasicState
{
    private NpcControl _parent;
    private float _runStateTime;
    private float _hitSpeed;

    /// <summary>
    /// Must be assigned before EnterState or ReloadState, which read pushForce from it.
    /// </summary>
    public HitData hitData; 
    public Vector2 hitDirection; 

    public override void CheckNextState()
    {
        if (this._parent.isDead)
        {
            _parent.ChangeState(_parent.deadState);
        }
        else if (_runStateTime > this.hitData.stunTime)
        {
            this._parent.aiControl.EndCurrentTask();
        }
    }

    public override void EnterState()
    {
        this._parent.canBeDashAtk = true;
        this._parent.ForceFacingEnemy();
        this._parent.animator.Play(AnimationIndex.HIT_HARD);
        this._parent.ghostEffect.SetSprSortingOrder(0);
        this._parent.ghostEffect.RunGhostFx(this._parent.currentPowerData.ghostColor);
        this._hitSpeed = this.hitData.pushForce;
        this._runStateTime = 0;

        // Reversing the opponent direction points the knockback away from the attacker.
        this.hitDirection = this._parent.GetOpDirection() * -1;
        this._parent.aiControl.ForceStopTask();
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        this._parent.canBeDashAtk = true;
        this._parent.ForceFacingEnemy();
        this._parent.ghostEffect.RunGhostFx(this._parent.currentPowerData.ghostColor);
        this._parent.animator.Play(AnimationIndex.HIT_HARD);
        this._parent.UpdateFacingEnemy();
        this.hitDirection = this._parent.GetOpDirection() * -1;
        this._hitSpeed = this.hitData.pushForce;
        this._runStateTime = 0;
    }

    public override void ExcuseState()
    {
        if (this._runStateTime < this.hitData.moveTime)
        {
            // hitWall and hitSky mirror the direction so the body bounces instead of pressing into
            // the surface.
            if (this._parent.moveHandler.hitWall)
            {
                this.hitDirection.x = -this.hitDirection.x;
            }

            if (this._parent.moveHandler.hitSky)
            {
                this.hitDirection.y = -this.hitDirection.y;
            }

            // Landing removes horizontal motion and clears canBeDashAtk, so the grounded body can
            // no longer be dash-attacked.
            if (this._parent.moveHandler.becameGroundedThisFrame)
            {
                this.hitDirection.x = 0;
                this._parent.animator.Play(AnimationIndex.DEAD);
                this._parent.effectSpam.SpawnGroundSmashFX();
                this._parent.UpdateFacingEnemy();
                this._parent.canBeDashAtk = false;
                this._parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);
            }

            this._parent.moveHandler.move(this.hitDirection * this._hitSpeed * Time.deltaTime);

            //hãm speed nhận vật theo thời gian
            if (this._hitSpeed > 0)
            {
                // Speed loses friction × speed per second: with friction 5 at 60 fps, about 92% of
                // the speed is kept each frame.
                this._hitSpeed = this._hitSpeed - this.hitData.friction * this._hitSpeed * Time.deltaTime; 
            }
            else
            {
                this._hitSpeed = 0;
            }
        }
        else
        {
            this._parent.ghostEffect.StopGhostFx();
        }

        this._runStateTime += Time.deltaTime;
    }

    public NPCHitHardState(NpcControl fighter)
    {
        _stateID = StateID.HitHardStateID;
        this._parent = fighter;
    }

    public override void ExitState()
    {
        this._parent.canBeDashAtk = false;
        this._parent.ghostEffect.StopGhostFx();
        this._parent.ghostEffect.SetSprSortingOrder(1);
    }
}
