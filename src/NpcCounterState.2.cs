/*
 * Runs an NPC's counter move in two phases. EnterState opens a prepare window: it sets
 * canCounterAtk, plays COUNTER_PREPARE, starts the ghost trail and resets the run time and spawn
 * indices. ReloadState then switches to the active counter: it plays COUNTER, turns the NPC to the
 * enemy and stops the trail. LoadData must run before EnterState, because EnterState reads
 * stateData.spd and AddPrefabs registers the particle prefabs that SpawnFX later fetches by index.
 * ExitState clears canCounterAtk whatever ends the state.
 */
using UnityEngine;

public class NpcCounterState : BasicState {
    private NpcControl _parent;
    private float _runStateTime;
    private float _counterSpeed;
    private Vector2 _counterDirection;
    /// <summary>
    /// False during the prepare phase and true after ReloadState. CheckNextState can hand control
    /// to the AI only while it is true.
    /// </summary>
    private bool counterActive;
    CounterStateData stateData;
    int spawnProjectileIndex, spawnFXIndex;
    // -----------------------------------------------------

    // -----------------------------------------------------
    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        counterActive = true;
        _runStateTime = 0;
        _parent.animator.Play(AnimationIndex.COUNTER);
        _parent.ForceFacingEnemy();
        _parent.ghostEffect.StopGhostFx();
    }
    // -----------------------------------------------------

    // -----------------------------------------------------
    void AddPrefabs()
    {
        // Registers each configured particle prefab with the effect spawner, in array order, so
        // SpawnFX can fetch them by the same index. An empty array registers nothing.
        int count = stateData.particleFx.Length;
        for (int index = 0; index < count; index++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.particleFx[index].prefab, 1, 5);
        }
    }
    // -----------------------------------------------------

    // -----------------------------------------------------
    public override void CheckNextState()
    {
        // Both conditions are needed. While counterActive is false (the prepare phase), elapsed
        // time alone never makes the AI choose a new move.
        if (counterActive && _runStateTime > stateData.counterTime)
        {
            _parent.aiControl.CounterThinging();
        }
    }
    // -----------------------------------------------------

    // -----------------------------------------------------
    void SpawnFX(int _index)
    {
        Transform particle = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
        // The position comes from the configured offset through the parent. Setting right points
        // the effect's local x axis along the attack direction.
        particle.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
        particle.right = _parent.GetAtkDirection();
    }
    // -----------------------------------------------------

    // -----------------------------------------------------
    void SpawnProjectile(int _index)
    {
        Transform projectile = _parent.effectSpam.SpawnPrefab(stateData.projectile[_index].prefab);
        projectile.position = _parent.CalculatorSpawnPosition(stateData.projectile[_index].offset);
        projectile.right = _parent.GetAtkDirection();
        // StartSkill is called only after the projectile is placed and aimed, and the NPC is
        // passed to it.
        projectile.GetComponent<BaseSkill>().StartSkill(_parent);
    }
    // -----------------------------------------------------
    public override void ExitState()
    {
        _parent.canCounterAtk = false;
        _parent.ghostEffect.StopGhostFx();

    }
    // -----------------------------------------------------

    // -----------------------------------------------------
    public override void LoadData()
    {
        stateData = _parent.currentPowerData.counterStateData;
        AddPrefabs();
    }
    // -----------------------------------------------------

    // -----------------------------------------------------
    public override void EnterState()
    {
        _parent.canCounterAtk = true;

        _parent.animator.Play(AnimationIndex.COUNTER_PREPARE);
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.audioHandle.PlaySound(SoundIndex.COUNTER_PREPARE);

        counterActive = false;
        _runStateTime = 0;
        spawnProjectileIndex = 0;
        spawnFXIndex = 0;
        _counterSpeed = stateData.spd;
        // Speed and direction are captured once on entry, so later turns of the parent do not
        // change them.
        _counterDirection = _parent.GetAtkDirection();
    }
    // -----------------------------------------------------
}
