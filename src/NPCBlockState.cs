/*
 * Holds an NPC in a block pose for a countdown and ends the AI task once blockTime drops below
 * zero.
 */
using UnityEngine;

public class NPCBlockState : BasicState
{
    private NpcControl _parent;
    private float blockTime;

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        this._parent.ForceFacingEnemy();
        this._parent.aiControl.BlockStateThinking();
    }

    public NPCBlockState(NpcControl fighter)
    {
        _stateID = StateID.BlockStateID;
        this._parent = fighter;
    }

    /// <summary>
    /// This only extends the block: if 0.3 s remain and SetBlockTime(0.2) is called, 0.3 is kept.
    /// </summary>
    public void SetBlockTime(float time)
    {
        if (this.blockTime < time)
        {
            this.blockTime = time;
        }
    }

    public override void EnterState()
    {
        this._parent.audioHandle.PlaySound(SoundIndex.JUMP);
        _parent.animator.Play(AnimationIndex.BLOCK);
    }

    public override void ExcuseState()
    {
        this.blockTime -= Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (this.blockTime < 0)
        {
            this._parent.aiControl.EndCurrentTask();
        }
    }

    public override void ExitState() 
    {
    }
}
