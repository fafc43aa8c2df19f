/*
 * Plays an NPC's death. A grounded fighter plays the dead animation and impact effects at once. An
 * airborne one falls under gravity with a horizontal push opposite its facing, and on landing
 * plays the same impact and sets the GUI's startShowDeadOne flag. The state uses NullStateID
 * rather than an ID of its own.
 */
using UnityEngine;

public class NPCDeadState : BasicState
{
    private NpcControl _parent;

    private float gravity;
    private float friction;
    private Vector2 _velocity = Vector2.zero;

    public override void ExcuseState()
    {
        if (!this._parent.moveHandler.isGrounded)
        {
            this._velocity.y -= this.gravity * Time.deltaTime;

            // Horizontal friction slows the speed toward zero in either direction.
            this._velocity.x = Mathf.MoveTowards(this._velocity.x, 0, this.friction * Time.deltaTime);

            this._parent.moveHandler.move(_velocity * Time.deltaTime);
            // Velocity is read back from the move handler, so any change it made to the motion
            // carries into the next frame.
            this._velocity = this._parent.moveHandler.velocity;
        }

        if (this._parent.moveHandler.becameGroundedThisFrame)
        {
            this._parent.ghostEffect.StopGhostFx();
            this._parent.animator.Play(AnimationIndex.DEAD);
            this._parent.effectSpam.SpawnGroundSmashFX();
            this._parent.UpdateFacingEnemy();
            this._parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);
            SingletonMono<InGameGUI>.I.startShowDeadOne = true;
        }
    }

    public override void EnterState()
    {
        if (this._parent.moveHandler.isGrounded)
        {
            this._parent.animator.Play(AnimationIndex.DEAD);
            this._parent.effectSpam.SpawnGroundSmashFX();
            this._parent.UpdateFacingEnemy();
            this._parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);
            SingletonMono<InGameGUI>.I.startShowDeadOne = true;
        }
        else
        {
            this._parent.ghostEffect.RunGhostFx(this._parent.currentPowerData.ghostColor);
            this._parent.animator.Play(AnimationIndex.FALL);
            if (this._parent.isFacingRight)
            {
                // This knocks the body backwards: when facing right it is pushed left at 500,
                // which friction 300 bleeds off in about 1.7 s.
                this._velocity.x = -500;
            }
            else
            {
                this._velocity.x = 500;
            }
        }
    }

    public NPCDeadState(NpcControl fighter)
    {
        this.gravity = 900;
        this.friction = 300;
        this._velocity = Vector2.zero;
        _stateID = StateID.NullStateID;
        this._parent = fighter;
    }
}
