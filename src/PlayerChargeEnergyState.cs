/*
 * Charges ki while the charge input is held, or spends full ki to raise the power level.
 * EnterState sets a delay, either the normal charge wait or the transform time. ExcuseState counts
 * that delay down, then starts the aura and adds recoverySpd ki per second until maxKI.
 * CheckNextState lets counter, ultimate and super moves interrupt at any time. It leaves to idle
 * only once charge is released and the delay has run out.
 */
using UnityEngine;

/// <summary>
///  Player charge state.
/// </summary>
public class PlayerChargeEnergyState : BasicState
{
	#region FIELDS

	private PlayerControl _parent;

	private bool isActiveCharge;

	private float waitTime;

	private bool isMaxKi;

	#endregion

	#region FUNCTION

	public override void ExcuseState ()
	{
		if (!isMaxKi) {
			// CHECK FOR CHARGING
			if (!isActiveCharge) {
				// The check comes before the decrement, so charging starts on the frame after
				// waitTime has dropped below zero.
				if (waitTime < 0) {
					isActiveCharge = true;
					SingletonMono<CameraFxHandle>.I.ShakeNormal ();
					_parent.animator.Play(AnimationIndex.CHARGE);
					_parent.effectSpam.ShowAuraTranform (false, Color.white);
					_parent.effectSpam.ShowAura (true, _parent.moveHandler.isGrounded, _parent.currentPowerData.kiColor);
				}
				waitTime -= Time.deltaTime;
			} else {
				// Ki can pass maxKI by up to one frame's gain, for example recoverySpd 20 at
				// deltaTime 0.02 adds 0.4.
				if (_parent.KI < _parent.currentPowerData.maxKI) {
					_parent.KI += Time.deltaTime * _parent.currentPowerData.chargeEnergyData.recoverySpd;
				} else {
					isMaxKi = true;
					_parent.effectSpam.ShowAura (false, true, Color.white);
					_parent.animator.Play(AnimationIndex.IDLE);
				}
			}
		}
		_parent.UpdateFacingEnemy();
	}

	public override void CheckNextState ()
	{
		// CHECK COUNTER
		if (_parent.inputCtr.blockPress) {
			_parent.ChangeState (_parent.counterState);
		}
		// CHECK FOR ULTIMATE
		else if (_parent.inputCtr.ki) {
			if (_parent.ultimateMoveState.CanEnterState ()) {
				_parent.ChangeState (_parent.ultimateMoveState);
			}
		}
		// CHECK FOR SUPER ABILITY
		else if (_parent.inputCtr.attack) {
			_parent.ChangeState (_parent.superMoveState);
		}
		// CHECK FOR EXIT
		else if (!_parent.inputCtr.charge && waitTime < 0) {
			_parent.ChangeState (_parent.idleState);
		}
	}

	public PlayerChargeEnergyState (PlayerControl fighter)
	{
		_stateID = StateID.ChargeEnergyStateID;
		_parent = fighter;
	}

    public override void EnterState()
    {
		isMaxKi = false;
		if (_parent.KI >= _parent.currentPowerData.maxKI)
		{
			// At the top level with full ki there is nothing to gain, so ExcuseState only keeps
			// facing the enemy.
			if (_parent.isMaxPowerLevel) {
				isMaxKi = true;
				_parent.animator.Play(AnimationIndex.IDLE);
			} else {
				// Transforming costs 50 ki; the lines after it read currentPowerData after
				// PowerUpLevel has run.
				_parent.KI -= 50;
				_parent.PowerUpLevel();
				_parent.effectSpam.ShowAuraTranform (true, _parent.currentPowerData.kiColor);
				_parent.animator.Play(AnimationIndex.TRANSFORM);
				_parent.audioHandle.PlaySound(SoundIndex.TRANSFORM);
				_parent.effectSpam.ActiveSuperAuraFX ();
				waitTime = _parent.currentPowerData.chargeEnergyData.tranformTime;
				isActiveCharge = false;
			}
        }
        else
        {
            _parent.animator.Play(AnimationIndex.CHARGE);
			waitTime = _parent.currentPowerData.chargeEnergyData.waitTime;
			isActiveCharge = false;
		}
    }

    public override void ExitState()
    {
		_parent.effectSpam.ShowAuraTranform (false, Color.white);
		_parent.effectSpam.ShowAura (false, true, Color.white);
    }

    #endregion
}
