/*
 * An NPC's ultimate attack: entering spends ki and fixes an attack direction, then ExcuseState
 * spawns timed prepare and aura effects and finally one projectile, all aimed along that
 * direction. Effects not flagged to destroy themselves are kept in two lists so they go back to
 * the pool: prepare effects when the projectile fires, everything else on exit. ReloadState reacts
 * to a SuperSkillReloadParam: losing applies a hit to the NPC, ending returns to idle, and a hit
 * flag starts repeated pushes on the projectile. LoadData must run first to load stateData and
 * register every prefab.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NPCUltimateMoveState : BasicState
{

    private NpcControl _parent;
    private float _runStateTime;
    private UltimateMoveData stateData;
    /// <summary>
    /// Persistent prepare effects, emptied when the projectile spawns or on exit.
    /// </summary>
    private List<Transform> prepareFxSpawn;
    /// <summary>
    /// Persistent aura effects, plus the projectile when it persists; all are despawned on exit.
    /// </summary>
    private List<Transform> auraFxSpawn;
    private bool isSpawnProjectile;
    /// <summary>
    /// How many prepare effects have spawned so far; ExcuseState compares it with each array index
    /// so that each entry spawns once.
    /// </summary>
    private int spawnPrepareFxIndex;
    private int spawnAuraFxIndex;
    private Vector3 atkDirection;
    private bool hitUltimateMove;
    /// <summary>
    /// Seconds until the next push. When it drops below zero, a push is made and it is refilled
    /// with a random wait of 0 to 0.4 s.
    /// </summary>
    private float _pushUltimateMoveSpd;
    private BaseSkill superSkill;
    public NPCUltimateMoveState(NpcControl fighter)
    {
        _stateID = StateID.UltimateMoveStateID;
        _parent = fighter;
        prepareFxSpawn = new List<Transform>();
        auraFxSpawn = new List<Transform>();
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.ultimateMoveData;
        AddPrefabs();
    }

    void SpawnAuraEffect(int _index)
    {
        Transform aura_fx = _parent.effectSpam.SpawnPrefab(stateData.auraFx[_index].prefab);
        aura_fx.position = _parent.CalculatorSpawnPosition(stateData.auraFx[_index].offset);
        aura_fx.right = atkDirection;
        if (!stateData.auraFx[_index].isAutoDestroy)
        {
            auraFxSpawn.Add(aura_fx);
        }
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        if (reloadData != null)
        {
            // Callers must pass a SuperSkillReloadParam, because 'as' yields null for any other
            // type.
            SuperSkillReloadParam skillParam = reloadData as SuperSkillReloadParam;
            // Losing is checked first and returns, so it takes priority over isEndSkill and
            // isHitSuperSkill when several are set together.
            if (skillParam.isLosehitFight)
            {
                SingletonMono<InGameGUI>.I.pushBtn.SetActive(false);
                _parent.OnGetHit(_parent.GetHitData(HitDataIndexName.ULTIMATE_MOVE_LOSE),Vector3.zero);
                return;
            }
            if (skillParam.isEndSkill)
            {
                _parent.ChangeState(_parent.idleState);
                return;
            }
            if (skillParam.isHitSuperSkill)
            {
                hitUltimateMove = true;
            }
        }
    }

    public override void ExcuseState()
    {
        // canBeDashAtk is true only during the charge window at the start; ExitState clears it as
        // well.
        if (_runStateTime < stateData.chargeEnergyTime)
        {
            _parent.canBeDashAtk = true;
        }
        else
        {
            _parent.canBeDashAtk = false;
        }
        int dataLength = stateData.prepareFx.Length;
        for (int index = 0; index < dataLength; index++)
        {
            // Assumes the entries are sorted by timeCreate. Entry i spawns when it is due and the
            // counter is still at most i. With times 0.1 and 0.5 at t = 0.2, entry 0 spawns and
            // the counter becomes 1, while entry 1 waits until t passes 0.5.
            if (stateData.prepareFx[index].timeCreate < _runStateTime && spawnPrepareFxIndex <= index)
            {
                SpawnPrepareEffect(index);
                spawnPrepareFxIndex++;
            }
        }
        dataLength = stateData.auraFx.Length;
        for (int index = 0; index < dataLength; index++)
        {
            if (stateData.auraFx[index].timeCreate < _runStateTime && spawnAuraFxIndex <= index)
            {
                SpawnAuraEffect(index);
                spawnAuraFxIndex++;
            }
        }
        // Fires the projectile once, with a short camera shake.
        if (stateData.projectile.timeCreate < _runStateTime && !isSpawnProjectile)
        {
            SingletonMono<CameraFxHandle>.I.ShakeShort();
            SpawnProjectile();
            isSpawnProjectile = true;
        }
        if (hitUltimateMove)
        {
            if (_pushUltimateMoveSpd < 0)
            {
                _pushUltimateMoveSpd = UnityEngine.Random.Range(0f, 0.4f);
                // Each push hands the configured pushSpeed to the projectile's skill.
                superSkill.OwnerPushSpeed(stateData.pushSpeed);
            }
            else
            {
                _pushUltimateMoveSpd -= Time.deltaTime;
            }
        }
        _runStateTime += Time.deltaTime;
    }

    void SpawnPrepareEffect(int _index)
    {
        Transform prepare_fx = _parent.effectSpam.SpawnPrefab(stateData.prepareFx[_index].prefab);
        prepare_fx.position = _parent.CalculatorSpawnPosition(stateData.prepareFx[_index].offset);
        prepare_fx.right = atkDirection;
        if (!stateData.prepareFx[_index].isAutoDestroy)
        {
            prepareFxSpawn.Add(prepare_fx);
        }
    }

    public override void CheckNextState()
    {
        // While hitUltimateMove is set, the state does not time out here; ReloadState's end branch
        // is what returns it to idle.
        if (!hitUltimateMove && _runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    void AddPrefabs()
    {
        int dataLength = stateData.prepareFx.Length;

        for (int i = 0; i < dataLength; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.prepareFx[i].prefab, 1, 5);
        }
        dataLength = stateData.auraFx.Length;
        for (int i = 0; i < dataLength; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.auraFx[i].prefab, 1, 5);
        }
        // The projectile prefab gets its own pool entry alongside the effect prefabs.
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 1, 1);
    }

    void SpawnProjectile()
    {
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_LAUNCH);
        Transform projectile = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        projectile.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        projectile.right = atkDirection;
        superSkill = projectile.GetComponent<BaseSkill>();
        superSkill.StartSkill(_parent);
        if (!stateData.projectile.isAutoDestroy)
        {
            // A persistent projectile is kept in the aura list, so it lasts until exit instead of
            // being cleared with the prepare effects.
            auraFxSpawn.Add(projectile);
        }
        // Prepare effects are removed as soon as the projectile fires.
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
    }

    public override void EnterState()
    {
        _parent.KI -= stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_CHARGE);
        _parent.ForceFacingEnemy();
        _parent.animator.Play(AnimationIndex.ULTIMATE_SKILL);
        // The direction is taken once on entry, so every effect and the projectile aim the same
        // way even if the NPC turns.
        atkDirection = _parent.GetSkillDirection();
        _runStateTime = 0;
        spawnAuraFxIndex = 0;
        spawnPrepareFxIndex = 0;
        isSpawnProjectile = false;
        hitUltimateMove = false;
    }

    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
        {
            return true;
        }
        return false;
    }

    public override void ExitState()
    {
        _parent.canBeDashAtk = false;
        // Reports the AI task as complete on every exit from this state.
        _parent.aiControl.CompleteTask();
        if (auraFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(auraFxSpawn);
            auraFxSpawn.Clear();
        }
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
    }
}
