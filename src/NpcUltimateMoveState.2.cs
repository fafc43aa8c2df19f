/*
 * Drives an NPC's ultimate skill. EnterState spends stateData.kiCost KI and fixes the skill
 * direction that aims the prepare and aura effects. Effects whose data is not marked auto-destroy
 * are kept in prepareFxSpawn or auraFxSpawn so ExitState can despawn them. ExitState also clears
 * canBeDashAtk and reports the AI task complete. ReloadState handles a lost hit fight by hiding
 * the push button and applying the matching hit data. Unless the move has hit, the state returns
 * to idle once the run time passes stateData.endTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcUltimateMoveState : BasicState {
    private NpcControl _parent;
    private float _runStateTime;

    UltimateMoveData stateData;
    List<Transform> prepareFxSpawn, auraFxSpawn;
    bool isSpawnProjectile;
    int spawnPrepareFxIndex, spawnAuraFxIndex;

    Vector3 atkDirection;
    bool hitUltimateMove;
    float _pushUltimateMoveSpd;
    BaseSkill superSkill;
    public override void LoadData()
	{
		stateData = _parent.currentPowerData.ultimateMoveData;
		AddPrefabs();
	}

	public override void ReloadState(ReloadStateParam reloadData)
	{
		if (reloadData != null)
		{
			// A non-null reloadData must be a SuperSkillReloadParam, since 'as' yields null for
			// any other type.
			SuperSkillReloadParam superSkillReloadParam = reloadData as SuperSkillReloadParam;
			if (superSkillReloadParam.isLosehitFight)
			{
				SingletonMono<InGameGUI>.I.pushBtn.SetActive(value: false);
				// The lose-hit-fight hit data is applied through the NPC's normal get-hit path,
				// with the opponent direction.
				_parent.OnGetHit(_parent.GetHitData(HitDataIndexName.ULTIMATE_MOVE_LOSE_HIT_FIGHT), _parent.GetOpDirection());
			}
		}
	}

	void SpawnAuraEffect(int _index)
	{
		Transform aura = _parent.effectSpam.SpawnPrefab(stateData.auraFx[_index].prefab);
		aura.position = _parent.CalculatorSpawnPosition(stateData.auraFx[_index].offset);
		aura.right = atkDirection;
		// Only effects that do not destroy themselves are tracked, because ExitState has to remove
		// them.
		if (!stateData.auraFx[_index].isAutoDestroy)
		{
			auraFxSpawn.Add(aura);
		}
	}

	public override void CheckNextState()
	{
		// While hitUltimateMove is true, the state keeps running past endTime.
		if (!hitUltimateMove && _runStateTime > stateData.endTime)
		{
			_parent.ChangeState(_parent.idleState);
		}
	}

	void AddPrefabs()
	{
		// Registers each prepare-effect prefab with the effect spawner so SpawnPrepareEffect can
		// spawn it by index.
		ParticleFxData[] prepareFxArray = stateData.prepareFx;
		int count = prepareFxArray.Length;
		for (int index = 0; index < count; index++)
		{
			_parent.effectSpam.AddNewPrefab(prepareFxArray[index].prefab, 1, 5);
		}
	}

	public override bool CanEnterState()
	{
		if (_parent.KI >= stateData.kiCost)
		{
			return true;
		}
		return false;
	}

	void SpawnPrepareEffect(int _index)
	{
		Transform prepareFx = _parent.effectSpam.SpawnPrefab(stateData.prepareFx[_index].prefab);
		prepareFx.position = _parent.CalculatorSpawnPosition(stateData.prepareFx[_index].offset);
		prepareFx.right = atkDirection;
		if (!stateData.prepareFx[_index].isAutoDestroy)
		{
			prepareFxSpawn.Add(prepareFx);
		}
	}
	public override void EnterState()
	{
		_parent.KI -= stateData.kiCost;
		_parent.audioHandle.PlaySound(SoundIndex.NORMAL_MOVE_01);
		_parent.ForceFacingEnemy();
		_parent.animator.Play(AnimationIndex.ULTIMATE_SKILL);
		atkDirection = _parent.GetSkillDirection();
		_runStateTime = 0f;
		spawnAuraFxIndex = 0;
		spawnPrepareFxIndex = 0;
		isSpawnProjectile = false;
		hitUltimateMove = false;
	}

	public override void ExitState()
	{
		_parent.canBeDashAtk = false;
		_parent.aiControl.CompleteTask();
		// Despawning happens before Clear, because the list holds the only references this state
		// keeps to those effects.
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
