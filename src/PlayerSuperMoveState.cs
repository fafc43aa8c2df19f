using UnityEngine;

/// <summary>
///  Player super move state: a dashing strong attack that turns into the strong hit on contact.
/// </summary>
public class PlayerSuperMoveState : BasicState
{
	#region FIELDS
	private PlayerControl _parent;

	private float _runStateTime;

	private float _pushSpeed;

	private Vector2 _atkDirection = Vector2.zero;

	private bool _isHitOP;

	private SuperMoveData stateData;
	#endregion

	#region FUNCTION

	public PlayerSuperMoveState (PlayerControl fighter)
	{
		_stateID = StateID.SuperMoveStateID;
		_parent = fighter;
	}

	public override void LoadData ()
	{
		stateData = _parent.currentPowerData.superMoveData;
	}

	public override void EnterState ()
	{
		_runStateTime = 0;
		_pushSpeed = stateData.spdMax;
		_atkDirection = _parent.GetAtkDirection ();
		_isHitOP = false;
		_parent.animator.Play (AnimationIndex.SUPER_ATK_DASH);
		_parent.ghostEffect.RunGhostFx (_parent.currentPowerData.ghostColor);
		//Sound
		_parent.audioHandle.PlaySound (stateData.pushSound);
		SingletonMono<CameraFxHandle>.I.ShakeShort ();
	}

	/// <summary>
	/// Contact with the opponent: the strong hit plays and endAtkTime counts from here.
	/// </summary>
	public override void ReloadState (ReloadStateParam reloadData)
	{
		_isHitOP = true;
		_runStateTime = 0;
		_parent.ghostEffect.StopGhostFx ();
		_parent.animator.Play (AnimationIndex.SUPER_ATK);
		_parent.audioHandle.PlaySound (stateData.atkSound);
	}

	public override void ExcuseState ()
	{
		if (!_isHitOP && _runStateTime < stateData.moveTime) {
			Vector2 movement = _atkDirection * _pushSpeed * Time.deltaTime;
			_parent.moveHandler.moveATK (movement);
			if (_pushSpeed > 0) {
				_pushSpeed -= stateData.friction * _pushSpeed * Time.deltaTime;
			} else {
				_pushSpeed = 0;
			}
		} else {
			_parent.ghostEffect.StopGhostFx ();
		}
		_runStateTime += Time.deltaTime;
	}

	public override void CheckNextState ()
	{
		// Where the computer asks its AI, the player goes back to idle.
		if (_isHitOP) {
			if (_runStateTime > stateData.endAtkTime) {
				_parent.ChangeState (_parent.idleState);
			}
		} else {
			if (_runStateTime > stateData.endMoveTime) {
				_parent.ChangeState (_parent.idleState);
			}
		}
	}

	public override void ExitState ()
	{
		_parent.ghostEffect.StopGhostFx ();
	}
	#endregion
}
