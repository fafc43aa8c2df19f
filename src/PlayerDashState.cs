/*
 * A teleport attack that costs kiCost ki on entry. After waitTime the fighter is placed at an
 * offset from the opponent given by CalDashPosition, and the attack animation is chosen from that
 * offset. Between changeTime and endTime another teleport press restarts the dash without leaving
 * the state, if the opponent can still be dash-attacked and enough ki remains. After endTime it
 * returns to idle.
 */
using UnityEngine;

/// <summary>
///  Player dash atk state.
/// </summary>
public class PlayerDashState : BasicState
{
	#region FIELDS
	private PlayerControl _parent;

	private DashStateData stateData;

	private float _runStateTime;

	private bool isAtk;
	#endregion

	#region FUNCTION

	public PlayerDashState (PlayerControl fighter)
	{
		_stateID = StateID.DashStateID;
		_parent = fighter;
	}

	public override void LoadData ()
	{
		stateData = _parent.currentPowerData.dashStateData;
	}

	public override void EnterState ()
	{
		_parent.animator.Play (AnimationIndex.DASH);
		_runStateTime = 0;
		isAtk = false;
		//Sound
		_parent.audioHandle.PlaySound (SoundIndex.TELEPORT);
		_parent.KI -= stateData.kiCost;
	}

	public override void ExcuseState ()
	{
		// isAtk makes the teleport happen once per dash, while the timer keeps running toward
		// endTime.
		if (!isAtk && _runStateTime > stateData.waitTime) {
			
			Vector3 posOpponent = _parent._oppenent._trans.position;
			Vector2 posAtk = _parent.moveHandler.CalDashPosition (posOpponent);
			posOpponent.x += posAtk.x;
			posOpponent.y += posAtk.y;
			_parent._trans.position = posOpponent;

			_parent.UpdateFacingEnemy();

			// SET ANIMATION ATK
			if (Mathf.Abs (posAtk.x) > Mathf.Abs (posAtk.y)) {
				if (posAtk.x > 0) {
					_parent.animator.Play (AnimationIndex.DASH_ATK_BACK);
				} else {
					_parent.animator.Play (AnimationIndex.DASH_ATK_FORWARD);
				}
			} else {
				if (posAtk.y > 0) {
					_parent.animator.Play (AnimationIndex.DASH_ATK_DOWN);
				} else {
					_parent.animator.Play (AnimationIndex.DASH_ATK_UP);
				}
			}
			isAtk = true;
		}

		_runStateTime += Time.deltaTime;
	}

	public override void CheckNextState ()
	{
		if (_runStateTime > stateData.endTime) {
			_parent.ChangeState (_parent.idleState);
		} else if (_runStateTime > stateData.changeTime) {
			if (_parent.inputCtr.teleport && CanEnterState ()) {
				_parent.animator.Play (AnimationIndex.DASH);
				_runStateTime = 0;
				isAtk = false;
				//Sound
				_parent.audioHandle.PlaySound (SoundIndex.TELEPORT);
				_parent.KI -= stateData.kiCost;
			}
		}
	}

	public override bool CanEnterState ()
	{
		// Both the opponent's dash-attack flag and enough ki for one dash are required.
		if (_parent._oppenent.canBeDashAtk && _parent.KI >= stateData.kiCost) {
			return true;
		}
		return false;
	}
	#endregion
}
