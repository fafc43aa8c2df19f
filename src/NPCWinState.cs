/*
 * Victory state: entering clears GameManager's isWin flag and stops the NPC facing the enemy, then
 * plays the win animation at once if grounded, or a falling animation otherwise. While airborne,
 * ExcuseState applies a gravity of 500 units per second squared and switches to the win animation
 * on the frame the NPC lands.
 */
using UnityEngine;

public class NPCWinState : BasicState
{
    private NpcControl _parent;
    float gravity;
    Vector2 _velocity;
    public NPCWinState(NpcControl fighter)
    {
        gravity = 500;
        _velocity = Vector2.zero;
        _stateID = StateID.NullStateID;
        _parent = fighter;
    }

    public override void ExcuseState()
    {
        if (!_parent.moveHandler.isGrounded)
        {
            _velocity.y -= gravity * Time.deltaTime;
            _parent.moveHandler.move(_velocity * Time.deltaTime);
            // Reads back the move handler's velocity, so the next frame continues from the motion
            // it actually applied.
            _velocity = _parent.moveHandler.velocity;
        }
        if (_parent.moveHandler.becameGroundedThisFrame)
        {
            _parent.animator.Play(AnimationIndex.WIN);
        }
    }

    public override void EnterState()
    {
        SingletonMono<GameManager>.I.isWin = false;
        _parent.StopFacingEnemy();
        if (_parent.moveHandler.isGrounded)
        {
            _parent.animator.Play(AnimationIndex.WIN);
        }
        else
        {
            _parent.animator.Play(AnimationIndex.MOVE_DOWN);
        }
    }
}
