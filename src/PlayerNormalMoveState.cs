using UnityEngine;

/// <summary>
///  Player normal move state: the ki blast. Each shot costs kiCost, alternates the hands and
///  spawns one hand effect and one projectile at their times; a held ki button fires again.
/// </summary>
public class PlayerNormalMoveState : BasicState
{
	#region FIELDS
	private PlayerControl _parent;

	private bool isLeftHand;

	private float _runStateTime;

	private NormalMoveData stateData;

	private bool isSpawnParticle;

	private bool isSpawnProjectile;
	#endregion

	#region FUNCTION

	public PlayerNormalMoveState (PlayerControl fighter)
	{
		_stateID = StateID.NormalMoveStateID;
		_parent = fighter;
	}

	public override void LoadData ()
	{
		stateData = _parent.currentPowerData.normalMoveData;
		_parent.effectSpam.AddNewPrefab (stateData.projectile.prefab, 5, 10);
		_parent.effectSpam.AddNewPrefab (stateData.particleFx.prefab, 3, 10);
	}

	public override void EnterState ()
	{
		_parent.KI -= stateData.kiCost;
		_parent.ForceFacingEnemy ();
		//Sound
		_parent.audioHandle.PlaySound (SoundIndex.NORMAL_SKILL);
		if (isLeftHand) {
			_parent.animator.Play (AnimationIndex.NORMAL_SKILL_0);
		} else {
			_parent.animator.Play (AnimationIndex.NORMAL_SKILL_1);
		}
		isSpawnParticle = false;
		isSpawnProjectile = false;
		_runStateTime = 0;
	}

	public override void ExcuseState ()
	{
		_runStateTime += Time.deltaTime;
		if (_runStateTime > stateData.particleFx.timeCreate && !isSpawnParticle) {
			SpawnParticleFX ();
			isSpawnParticle = true;
		}
		if (_runStateTime > stateData.projectile.timeCreate && !isSpawnProjectile) {
			SpawnProjectile ();
			isSpawnProjectile = true;
		}
	}

	public override void CheckNextState ()
	{
		if (_runStateTime > stateData.endTime) {
			// CHECK FOR NEXT SHOT
			if (_parent.inputCtr.ki && CanEnterState ()) {
				ResetMove ();
			} else {
				_parent.ChangeState (_parent.idleState);
			}
		}
	}

	public override bool CanEnterState ()
	{
		if (_parent.KI >= stateData.kiCost) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fires again without leaving the state, so the hand flips here instead of in ExitState.
	/// </summary>
	public void ResetMove ()
	{
		isLeftHand = !isLeftHand;
		EnterState ();
	}

	public override void ExitState ()
	{
		isLeftHand = !isLeftHand;
	}

	private void SpawnParticleFX ()
	{
		Transform particleFX = _parent.effectSpam.SpawnPrefab (stateData.particleFx.prefab);
		particleFX.position = _parent.CalculatorSpawnPosition (stateData.particleFx.offset);
		particleFX.right = _parent.GetOpDirection ();
	}

	private void SpawnProjectile ()
	{
		Transform projectile = _parent.effectSpam.SpawnPrefab (stateData.projectile.prefab);
		projectile.position = _parent.CalculatorSpawnPosition (stateData.projectile.offset);
		// The blast flies straight at the opponent.
		projectile.right = _parent.GetOpDirection ();
		projectile.GetComponent<BaseSkill> ().StartSkill (_parent);
	}
	#endregion
}
