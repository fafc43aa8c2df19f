/*
 * Runs the player's beam move as a timed sequence: entry pays the KI and fixes the aim, each frame
 * spawns the prepare and aura effects and then the beam once their times pass, and the beam
 * reports back through ReloadState. Effects that do not destroy themselves are kept in two lists,
 * so launching the beam clears the prepare effects and leaving the state clears the rest. When the
 * beam reports a clash, the push button shows and fresh attack presses speed the beam, and the
 * beam then decides when the move ends.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  Player ultimate move state: the charged beam. Prepare and aura effects spawn at their times,
///  then the beam; in a beam clash the push button shows and each attack press pushes the beam.
/// </summary>
public class PlayerUltimateMoveState : BasicState
{
	#region FIELDS
	private PlayerControl _parent;

	private float _runStateTime;

	private UltimateMoveData stateData;

	private List<Transform> prepareFxSpawn;

	/// <summary>
	/// Also holds the beam when it does not destroy itself, so ExitState despawns it along with the
	/// aura.
	/// </summary>
	private List<Transform> auraFxSpawn;

	private bool isSpawnProjectile;

	private int spawnPrepareFxIndex;

	private int spawnAuraFxIndex;

	/// <summary>
	/// Taken once on entry, so every effect and the beam point where the opponent was then, even if
	/// it moves.
	/// </summary>
	private Vector3 atkDirection;

	private bool hitUltimateMove;

	/// <summary>
	/// The attack button as of the last frame; a push needs it up then and down now.
	/// </summary>
	private bool wasAttack;

	private BaseSkill superSkill;
	#endregion

	#region FUNCTION

	public PlayerUltimateMoveState (PlayerControl fighter)
	{
		_stateID = StateID.UltimateMoveStateID;
		_parent = fighter;
		prepareFxSpawn = new List<Transform> ();
		auraFxSpawn = new List<Transform> ();
	}

	public override void LoadData ()
	{
		stateData = _parent.currentPowerData.ultimateMoveData;
		AddPrefabs ();
	}

	public override bool CanEnterState ()
	{
		if (_parent.KI >= stateData.kiCost) {
			return true;
		}
		return false;
	}

	public override void EnterState ()
	{
		_parent.KI -= stateData.kiCost;
		//Sound
		_parent.audioHandle.PlaySound (SoundIndex.FINAL_SKILL_CHARGE);
		_parent.ForceFacingEnemy ();
		_parent.animator.Play (AnimationIndex.ULTIMATE_SKILL);
		atkDirection = _parent.GetOpDirection ();
		_runStateTime = 0;
		spawnAuraFxIndex = 0;
		spawnPrepareFxIndex = 0;
		isSpawnProjectile = false;
		hitUltimateMove = false;
		// Seeded with the current button, so an attack already held when the move starts is not
		// taken as a press.
		wasAttack = _parent.inputCtr.attack;
		// The computer's AI hears of the beam at once, so it can dash in, block or answer it.
		_parent._oppenent.AlertUltimateMove ();
	}

	/// <summary>
	/// The beam reports here: a lost clash, the end of the move, or the start of a clash.
	/// </summary>
	public override void ReloadState (ReloadStateParam reloadData)
	{
		if (reloadData != null) {
			SuperSkillReloadParam skillParam = reloadData as SuperSkillReloadParam;
			// Order matters: a lost clash outranks the end report, and the clash start is taken
			// only once per entry, so the push button is shown once.
			if (skillParam.isLosehitFight) {
				SingletonMono<InGameGUI>.I.pushBtn.SetActive (false);
				_parent.OnGetHit (_parent.GetHitData (HitDataIndexName.ULTIMATE_MOVE_LOSE), Vector3.zero);
				return;
			}
			if (skillParam.isEndSkill) {
				_parent.ChangeState (_parent.idleState);
				return;
			}
			if (skillParam.isHitSuperSkill && !hitUltimateMove) {
				hitUltimateMove = true;
				SingletonMono<InGameGUI>.I.pushBtn.SetActive (true);
			}
		}
	}

	public override void ExcuseState ()
	{
		// The fighter can be dash-attacked only while it charges.
		_parent.canBeDashAtk = _runStateTime < stateData.chargeEnergyTime;
		int max = stateData.prepareFx.Length;
		for (int i = 0; i < max; i++) {
			// spawnPrepareFxIndex counts spawns, so each effect spawns once only while timeCreate
			// ascends through the array; e.g. times 0.2 and 0.5 both spawn on a frame that first
			// sees 0.6. The clock still reads 0 on the first frame, so a time of 0 spawns on the
			// second.
			if (stateData.prepareFx [i].timeCreate < _runStateTime && spawnPrepareFxIndex <= i) {
				SpawnPrepareEffect (i);
				spawnPrepareFxIndex++;
			}
		}
		max = stateData.auraFx.Length;
		for (int i = 0; i < max; i++) {
			if (stateData.auraFx [i].timeCreate < _runStateTime && spawnAuraFxIndex <= i) {
				SpawnAuraEffect (i);
				spawnAuraFxIndex++;
			}
		}
		if (stateData.projectile.timeCreate < _runStateTime && !isSpawnProjectile) {
			SingletonMono<CameraFxHandle>.I.ShakeShort ();
			SpawnProjectile ();
			isSpawnProjectile = true;
		}
		// CHECK FOR PUSH: each press of attack in a clash pushes the beam.
		bool attack = _parent.inputCtr.attack;
		if (hitUltimateMove && attack && !wasAttack) {
			// superSkill is set in SpawnProjectile, and the clash that enables this push is
			// reported by that beam.
			superSkill.OwnerPushSpeed (stateData.pushSpeed);
		}
		wasAttack = attack;
		_runStateTime += Time.deltaTime;
	}

	public override void CheckNextState ()
	{
		// In a clash the beam decides the end.
		if (!hitUltimateMove && _runStateTime > stateData.endTime) {
			_parent.ChangeState (_parent.idleState);
		}
	}

	public override void ExitState ()
	{
		_parent.canBeDashAtk = false;
		SingletonMono<InGameGUI>.I.pushBtn.SetActive (false);
		if (auraFxSpawn.Count > 0) {
			_parent.effectSpam.DespawnPrefabs (auraFxSpawn);
			auraFxSpawn.Clear ();
		}
		if (prepareFxSpawn.Count > 0) {
			_parent.effectSpam.DespawnPrefabs (prepareFxSpawn);
			prepareFxSpawn.Clear ();
		}
	}

	#region HANDLE CREATE PREFABS

	private void AddPrefabs ()
	{
		int max = stateData.prepareFx.Length;
		for (int i = 0; i < max; i++) {
			_parent.effectSpam.AddNewPrefab (stateData.prepareFx [i].prefab, 1, 5);
		}
		max = stateData.auraFx.Length;
		for (int i = 0; i < max; i++) {
			_parent.effectSpam.AddNewPrefab (stateData.auraFx [i].prefab, 1, 5);
		}
		_parent.effectSpam.AddNewPrefab (stateData.projectile.prefab, 1, 1);
	}

	private void SpawnPrepareEffect (int _index)
	{
		Transform trans = _parent.effectSpam.SpawnPrefab (stateData.prepareFx [_index].prefab);
		trans.position = _parent.CalculatorSpawnPosition (stateData.prepareFx [_index].offset);
		trans.right = atkDirection;
		if (!stateData.prepareFx [_index].isAutoDestroy) {
			prepareFxSpawn.Add (trans);
		}
	}

	private void SpawnAuraEffect (int _index)
	{
		Transform trans = _parent.effectSpam.SpawnPrefab (stateData.auraFx [_index].prefab);
		trans.position = _parent.CalculatorSpawnPosition (stateData.auraFx [_index].offset);
		trans.right = atkDirection;
		if (!stateData.auraFx [_index].isAutoDestroy) {
			auraFxSpawn.Add (trans);
		}
	}

	private void SpawnProjectile ()
	{
		//Sound
		_parent.audioHandle.PlaySound (SoundIndex.FINAL_SKILL_LAUNCH);
		Transform trans = _parent.effectSpam.SpawnPrefab (stateData.projectile.prefab);
		trans.position = _parent.CalculatorSpawnPosition (stateData.projectile.offset);
		trans.right = atkDirection;
		superSkill = trans.GetComponent<BaseSkill> ();
		superSkill.StartSkill (_parent);
		if (!stateData.projectile.isAutoDestroy) {
			// Kept in the aura list, not the prepare list, because the prepare list is despawned
			// just below while the beam must live on.
			auraFxSpawn.Add (trans);
		}
		if (prepareFxSpawn.Count > 0) {
			_parent.effectSpam.DespawnPrefabs (prepareFxSpawn);
			prepareFxSpawn.Clear ();
		}
	}
	#endregion

	#endregion
}
