/*
 * Runs an NPC's super attack in two steps. EnterState starts a dash at stateData.spdMax with the
 * ghost trail, the push sound and a short camera shake. ReloadState marks the opponent as hit and
 * switches to the attack animation and sound. The AI is consulted only after that hit and once the
 * run time exceeds stateData.endAtkTime. LoadData must set stateData before EnterState.
 */
using UnityEngine;

public class NpcSuperMoveState : BasicState {
    private NpcControl _parent;
    private float _runStateTime;
	private float _pushSpeed;
	Vector2 _atkDirection;
	bool _isHitOP=false;

	SuperMoveData stateData;
    public override void ExitState()
	{
		_parent.ghostEffect.StopGhostFx();
	}

	public override void EnterState()
	{
		_runStateTime = 0f;
		_pushSpeed = stateData.spdMax;
		_atkDirection = _parent.GetAtkDirection();
		_isHitOP = false;

		_parent.animator.Play(AnimationIndex.SUPER_ATK_DASH);
		_parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
		_parent.audioHandle.PlaySound(stateData.pushSound);
		SingletonMono<CameraFxHandle>.I.ShakeShort();
	}

	public override void ReloadState(ReloadStateParam reloadData)
	{
		// Restarting the run time here measures endAtkTime from the hit, not from the start of the
		// dash.
		_isHitOP = true;
		_runStateTime = 0f;
		_parent.ghostEffect.StopGhostFx();
		_parent.animator.Play(AnimationIndex.SUPER_ATK);
		_parent.audioHandle.PlaySound(stateData.atkSound);
	}

	public override void LoadData()
	{
		stateData = _parent.currentPowerData.superMoveData;
	}

	public override void CheckNextState()
	{
		if (_isHitOP && _runStateTime > stateData.endAtkTime)
		{
			_parent.aiControl.StrongAtkThinging();
		}
	}
}
