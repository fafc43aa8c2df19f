/*
 * Starts the player's charge once waitTime drops below zero: it shakes the camera, plays CHARGE
 * and shows the KI aura in the power data's color. If KI is already at maximum on the top power
 * level, the state plays idle and never charges. ExitState hides the aura.
 */
using UnityEngine;

public class PlayerChargeState : BasicState {
    private PlayerControl _parent;
    bool isActiveCharge;
	float waitTime;
	bool isMaxKi;

	public override void ExcuseState()
	{
		if (!isMaxKi && !isActiveCharge)
		{
			// waitTime is tested before it is reduced, so the charge starts on the frame after it
			// first goes negative.
			if (waitTime < 0f)
			{
				isActiveCharge = true;
				SingletonMono<CameraFxHandle>.I.ShakeNormal();
				_parent.animator.Play(AnimationIndex.CHARGE);
				_parent.effectSpam.ShowAuraTranform(false, Color.white);
				_parent.effectSpam.ShowAura(enable: true, _parent.moveHandler.isGrounded, _parent.currentPowerData.kiColor);
			}
			waitTime -= Time.deltaTime;
		}
	}

	public override void EnterState()
	{
		isMaxKi = false;
		if (_parent.KI >= _parent.currentPowerData.maxKI && _parent.isMaxPowerLevel)
		{
			isMaxKi = true;
			_parent.animator.Play(AnimationIndex.IDLE);
		}
	}

	public override void ExitState()
	{
		_parent.effectSpam.ShowAuraTranform(false, Color.white);
		_parent.effectSpam.ShowAura(false, true, Color.white);
	}
}
