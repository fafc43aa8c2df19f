/*
 * Runs the NPC's idle state: it plays the idle animation, keeps the fighter turned toward the
 * opponent each frame, and leaves every transition to the AI's idle decision.
 */
using UnityEngine;

public class NPCIdleState : BasicState
{
    private NpcControl _parent;

    public NPCIdleState(NpcControl fighter)
    {
        _stateID = StateID.IdleStateID;
        this._parent = fighter;
    }

    public override void EnterState()
    {
        _parent.animator.Play(AnimationIndex.IDLE);
    }

    public override void ExcuseState()
    {
        this._parent.UpdateFacingEnemy();
    }

    public override void CheckNextState()
    {
        this._parent.aiControl.IdleStateThinking();
    }

    public override void ExitState() 
    {
    }
}
