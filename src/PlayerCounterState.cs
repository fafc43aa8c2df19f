/*
 * A two-phase counter move. On entry it raises canCounterAtk and lunges along the attack
 * direction, multiplying speed by friction each frame. A call to ReloadState switches it to the
 * active phase, restarts the timer and plays the counter animation. While active, it spawns each
 * projectile and particle effect in the counter data once its creation time passes, using the
 * prefabs LoadData registers. It ends in idle after counterTime when active; otherwise after
 * endTime it goes to block if block is held, else idle.
 */
using UnityEngine;

/// <summary>
///  Player counter state.
/// </summary>
public class PlayerCounterState : BasicState
{
	#region FIELDS

	private PlayerControl _parent;

	private float _runStateTime;

	private float _counterSpeed;
	private Vector2 _counterDirection = Vector2.zero;

	private bool counterActive;

	private CounterStateData stateData;

	private int spawnProjectileIndex;
	private int spawnFXIndex;
	#endregion

	#region FUNCTION


	public PlayerCounterState (PlayerControl fighter)
	{
		_stateID = StateID.CounterStateID;
		_parent = fighter;
	}

	public override void EnterState()
	{
		// The flag stays raised for the whole state and is cleared in ExitState.
		_parent.canCounterAtk = true;

		_parent.animator.Play(AnimationIndex.COUNTER_PREPARE);

		_parent.ghostEffect.RunGhostFx (_parent.currentPowerData.ghostColor);

		counterActive = false;
		_runStateTime = 0;
		spawnProjectileIndex = 0;
		spawnFXIndex = 0;
		_counterSpeed = stateData.spd;
		_counterDirection = _parent.GetAtkDirection();

		_parent.audioHandle.PlaySound (SoundIndex.COUNTER);
	}

	public override void LoadData ()
	{
		stateData = _parent.currentPowerData.counterStateData;

		AddPrefabs ();
	}

	public override void ReloadState (ReloadStateParam reloadData = null)
	{
		counterActive = true;
		_runStateTime = 0;
		_parent.animator.Play(AnimationIndex.COUNTER);
		_parent.ghostEffect.StopGhostFx ();

		_parent.ForceFacingEnemy ();
	}

	public override void ExcuseState()
	{
		if (counterActive) {
			int max = stateData.projectile.Length;
			for (int i=0; i < max; i ++) {
				// The counter holds how many entries have fired, so each fires once only if the
				// array is sorted by timeCreate; with times 0.1 and 0.3, entry 0 fires at 0.2 and
				// entry 1 at 0.35.
				if (stateData.projectile [i].timeCreate < _runStateTime && spawnProjectileIndex <= i) {
					SpawnProjectile (i);
					spawnProjectileIndex++;
				}
			}
			max = stateData.particleFx.Length;
			for (int i=0; i < max; i ++) {
				if (stateData.particleFx [i].timeCreate < _runStateTime && spawnFXIndex <= i) {
					SpawnFX (i);
					spawnFXIndex++;
				}
			}
		} else {
			if (_runStateTime < stateData.moveTime) {
				Vector2 forwardForce = _counterDirection * _counterSpeed * Time.deltaTime;
				_parent.moveHandler.moveATK (forwardForce);
				// Friction is applied per frame, not per second; 0.9 leaves about 0.35 of the
				// speed after ten frames.
				_counterSpeed *= stateData.friction;
			} else {
				_parent.ghostEffect.StopGhostFx ();
			}
		}
		_runStateTime += Time.deltaTime;
	}

	public override void CheckNextState ()
	{
		if (counterActive) {
			if (_runStateTime > stateData.counterTime) {
				_parent.ChangeState (_parent.idleState);
			}
		} else {
			if (_runStateTime > stateData.endTime) {
				// CHECK FOR DEFEND COUNTER
				if (_parent.inputCtr.blockHold) {
					_parent.ChangeState (_parent.blockState);
				} else {
					_parent.ChangeState (_parent.idleState);
				}
			}
		}
	}

	public override void ExitState ()
	{
		_parent.canCounterAtk = false;
		_parent.ghostEffect.StopGhostFx ();
	}

	#region HANDLE CREATE PREFABS

	/// <summary>
	/// Registers every particle and projectile prefab with effectSpam so SpawnPrefab can later
	/// supply instances.
	/// </summary>
	private void AddPrefabs ()
	{
		int max = stateData.particleFx.Length;
		for (int i = 0; i < max; i++) {
			_parent.effectSpam.AddNewPrefab (stateData.particleFx [i].prefab, 1, 5);
		}
		max = stateData.projectile.Length;
		for (int i = 0; i < max; i++) {
			_parent.effectSpam.AddNewPrefab (stateData.projectile [i].prefab, 1, 5);
		}
	}

	private void SpawnProjectile (int _index)
	{
		Transform trans = _parent.effectSpam.SpawnPrefab (stateData.projectile [_index].prefab);
		trans.position = _parent.CalculatorSpawnPosition (stateData.projectile [_index].offset);
		// Setting the transform's right axis points the spawned object along the attack direction.
		trans.right = _parent.GetAtkDirection ();
		// Projectile prefabs must carry a BaseSkill component, which is started with this fighter
		// as owner.
		trans.GetComponent<BaseSkill> ().StartSkill (_parent);
	}

	private void SpawnFX (int _index)
	{
		Transform trans = _parent.effectSpam.SpawnPrefab (stateData.particleFx [_index].prefab);
		trans.position = _parent.CalculatorSpawnPosition (stateData.particleFx [_index].offset);
		trans.right = _parent.GetAtkDirection ();
	}
	#endregion



	#endregion
}
