/*
 * Runs an NPC's basic hand attack. Each use costs stateData.kiCost KI, and after configured delays
 * it spawns one particle effect and one projectile along the skill direction. LoadData must run
 * before the other methods, because it sets stateData and registers both prefabs with the effect
 * spawner. CanEnterState gates entry on KI, and once the run time passes stateData.endTime the AI
 * picks the next move. ResetMove and RepeatHandSkill restart the attack without re-entering the
 * state, and each charges KI again.
 */
using UnityEngine;

public class NpcNormalMoveState : BasicState {
    private NpcControl _parent;

	private bool isLeftHand;
	private float _runStateTime;

	NormalMoveData stateData;
	/// <summary>
	/// Each flag stops its spawn from repeating once it has fired in ExcuseState.
	/// </summary>
	private bool isSpawnParticle, isSpawnProjectile;

	public override void LoadData()
	{
		stateData = _parent.currentPowerData.normalMoveData;
		_parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 47);
		_parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 55);
	}

	public override void EnterState()
	{
		_parent.KI -= stateData.kiCost;
		_parent.ForceFacingEnemy();
		_parent.audioHandle.PlaySound(SoundIndex.HIT_5);
		if (isLeftHand)
		{
			_parent.animator.Play(AnimationIndex.NORMAL_SKILL_0);
		}
	}

	public override void ExcuseState()
	{
		_runStateTime += Time.deltaTime;
		// The check uses strict greater-than, so an effect with timeCreate 0 spawns on the first
		// frame with positive accumulated time.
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
		Transform particle = _parent.effectSpam.SpawnPrefab(stateData.particleFx.prefab);
		particle.position = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);
		particle.right = _parent.GetSkillDirection();
	}

	public override void ExitState()
	{
		// Flipping the flag on exit makes consecutive attacks alternate. NORMAL_SKILL_0 is played
		// only while isLeftHand is true.
		isLeftHand = !isLeftHand;
	}

	public override bool CanEnterState()
	{
		// A KI exactly equal to the cost passes. For example, KI 20 with a cost of 20 is allowed
		// and leaves 0 after EnterState.
		if (_parent.KI >= stateData.kiCost)
		{
			return true;
		}
		return false;
	}

	public void ResetMove()
	{
		isLeftHand = !isLeftHand;
		_parent.KI -= stateData.kiCost;
		_parent.ForceFacingEnemy();
		_parent.audioHandle.PlaySound(SoundIndex.NORMAL_MOVE_01);
		if (isLeftHand)
		{
			_parent.animator.Play(AnimationIndex.NORMAL_SKILL_0);
		}
	}
	public override void CheckNextState()
	{
		if (_runStateTime > stateData.endTime)
		{
			_parent.aiControl.NormalMoveThinging();
		}
	}

	void SpawnProjectile()
	{
		Transform projectile = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
		projectile.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
		projectile.right = _parent.GetSkillDirection();
		projectile.GetComponent<BaseSkill>().StartSkill(_parent);
	}

	public void RepeatHandSkill()
	{
		isLeftHand = !isLeftHand;
		_parent.KI -= stateData.kiCost;
		_parent.ForceFacingEnemy();
		_parent.audioHandle.PlaySound(SoundIndex.HIT_5);
		if (isLeftHand)
		{
			_parent.animator.Play(AnimationIndex.NORMAL_SKILL_0);
		}
	}
}
