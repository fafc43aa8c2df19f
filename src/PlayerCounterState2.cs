/*
 * Player version of the counter move. EnterState opens the prepare window: it sets canCounterAtk,
 * starts the ghost trail and plays COUNTER_PREPARE. ReloadState switches to the active COUNTER
 * animation, and once the active counter has lasted longer than stateData.counterTime,
 * CheckNextState returns to idle. LoadData must run first to set stateData and register the
 * particle prefabs. ExitState closes the counter window.
 */
using UnityEngine;

public class PlayerCounterState2 : BasicState {
    private PlayerControl _parent;
    private float _runStateTime;
	private float _counterSpeed;
	private Vector2 _counterDirection;
	private bool counterActive;

	CounterStateData stateData;
	int spawnProjectileIndex, spawnFXIndex;
	public override void EnterState()
	{
		_parent.canCounterAtk = true;
		_parent.animator.Play(AnimationIndex.COUNTER_PREPARE);
		_parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
		_parent.audioHandle.PlaySound(SoundIndex.COUNTER_PREPARE);
		counterActive = false;
		_runStateTime = 0f;
		spawnProjectileIndex = 0;
		spawnFXIndex = 0;
		_counterSpeed = stateData.spd;
		// Speed and direction are fixed at entry and do not follow later turns.
		_counterDirection = _parent.GetAtkDirection();
	}

	public override void LoadData()
	{
		stateData = _parent.currentPowerData.counterStateData;
		AddPrefabs();
	}

	public override void ExitState()
	{
		_parent.canCounterAtk = false;
		_parent.ghostEffect.StopGhostFx();
	}

	public override void ReloadState(ReloadStateParam reloadData = null)
	{
		// Zeroing the run time together with setting counterActive measures counterTime from the
		// moment the counter triggers.
		counterActive = true;
		_runStateTime = 0f;
		_parent.animator.Play(AnimationIndex.COUNTER);
		_parent.ghostEffect.StopGhostFx();
		_parent.ForceFacingEnemy();
	}

	void AddPrefabs()
	{
		ParticleFxData[] particleFxArray = stateData.particleFx;
		int count = particleFxArray.Length;
		for (int index=0; index < count; index++)
		{
			_parent.effectSpam.AddNewPrefab(particleFxArray[index].prefab, 1, 5);
		}
	}

	void SpawnProjectile(int _index)
	{
		Transform projectile = _parent.effectSpam.SpawnPrefab(stateData.projectile[_index].prefab);
		projectile.position = _parent.CalculatorSpawnPosition(stateData.projectile[_index].offset);
		projectile.right = _parent.GetAtkDirection();
		// StartSkill runs only after the projectile is placed and aimed, and the player is passed
		// to it.
		projectile.GetComponent<BaseSkill>().StartSkill(_parent);
	}

	void SpawnFX(int _index)
	{
		Transform particle = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
		particle.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
		particle.right = _parent.GetAtkDirection();
	}

	public override void CheckNextState()
	{
		// While counterActive is false, elapsed time alone never ends the prepare phase.
		if (counterActive && _runStateTime > stateData.counterTime)
		{
			_parent.ChangeState(_parent.idleState);
		}
	}
}
