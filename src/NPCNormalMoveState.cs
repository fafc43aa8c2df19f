/*
 * An NPC's basic ranged attack: entering spends ki, turns the NPC toward the enemy and plays one
 * of two skill animations in turn, then a timer spawns a particle effect and a projectile once
 * each at their configured times. LoadData must run first, since it fills stateData from the
 * parent's current power data and registers both prefabs with the effect pool. ExcuseState
 * advances the timer that drives the spawns, and CheckNextState compares the same timer to endTime
 * before handing control back to the AI. ResetMove restarts the attack in place.
 */
using UnityEngine;

public class NPCNormalMoveState : BasicState
{
    private NpcControl _parent;
    /// <summary>
    /// Chooses between the two skill animations; it flips on each exit or reset, so back-to-back
    /// attacks alternate NORMAL_SKILL_0 and NORMAL_SKILL_1.
    /// </summary>
    private bool isLeftHand;
    private float _runStateTime;
    private NormalMoveData stateData;
    private bool isSpawnParticle;
    private bool isSpawnProjectile;

    public NPCNormalMoveState(NpcControl fighter)
    {
        _stateID = StateID.NormalMoveStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.normalMoveData;
        // Registers both prefabs with the effect pool so SpawnPrefab can hand out instances later.
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 10);
        _parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 10);
    }

    public override void EnterState()
    {
        _parent.KI -= stateData.kiCost;

        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.NORMAL_SKILL);
        if (isLeftHand)
        {
            _parent.animator.Play(AnimationIndex.NORMAL_SKILL_0);
        }
        else
        {
            _parent.animator.Play(AnimationIndex.NORMAL_SKILL_1);
        }
        // The state object is reused, so the flags and timer must be cleared here or a second
        // attack would never spawn its effects.
        isSpawnParticle = false;
        isSpawnProjectile = false;
        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;
        // The flag limits each spawn to one per attack. With timeCreate 0.25 and 0.1 s frames, it
        // fires on the third frame, when the timer reaches 0.3.
        if (_runStateTime > stateData.particleFx.timeCreate && !isSpawnParticle)
        {
            SpawnParticleFX();
            isSpawnParticle = true;
        }
        if (_runStateTime > stateData.projectile.timeCreate && !isSpawnProjectile)
        {
            SpawnProjectile();
            isSpawnProjectile = true;
        }

    }

    void SpawnParticleFX()
    {
        Transform particleFX = _parent.effectSpam.SpawnPrefab(stateData.particleFx.prefab);
        particleFX.position = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);
        particleFX.right = _parent.GetSkillDirection();
    }

    public override void ExitState()
    {
        isLeftHand = !isLeftHand;
    }
    /// <summary>
    /// Only checks that ki covers the cost; EnterState and ResetMove subtract it without checking.
    /// </summary>
    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Repeats EnterState's setup and also flips the hand, doing what ExitState would do, so a
    /// chained attack still alternates animations.
    /// </summary>
    public void ResetMove()
    {
        isLeftHand = !isLeftHand;
        _parent.KI -= stateData.kiCost;
        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.NORMAL_SKILL);
        if (isLeftHand)
        {
            _parent.animator.Play(AnimationIndex.NORMAL_SKILL_0);
        }
        else
        {
            _parent.animator.Play(AnimationIndex.NORMAL_SKILL_1);
        }
        isSpawnParticle = false;
        isSpawnProjectile = false;
        _runStateTime = 0;
    }
    public override void CheckNextState()
    {
        // Once the timer passes endTime, the AI is asked to choose the next action.
        if (_runStateTime > stateData.endTime)
        {
            _parent.aiControl.NormalMoveThinging();
        }
    }
    void SpawnProjectile()
    {
        Transform projectile = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        projectile.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        // Points the projectile's x axis along the skill direction, then StartSkill passes the NPC
        // in as its owner.
        projectile.right = _parent.GetSkillDirection();
        projectile.GetComponent<BaseSkill>().StartSkill(_parent);
    }
}
