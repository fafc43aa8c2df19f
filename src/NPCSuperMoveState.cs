/*
 * A dash attack: entering pushes the NPC along its attack direction at a speed that decays by
 * friction, while a ghost trail, sound and short camera shake play. A call to ReloadState marks a
 * hit, stops the trail, plays the strike animation and restarts the timer. CheckNextState then
 * branches on that flag: after a hit it waits endAtkTime and calls StrongAtkThinging; without one
 * it waits endMoveTime and ends the AI task.
 */
using UnityEngine;

public class NPCSuperMoveState : BasicState
{
    private NpcControl _parent;
    private float _runStateTime;
    private float _pushSpeed;
    private Vector2 _atkDirection;
    private bool _isHitOP;
    private SuperMoveData stateData;
    public NPCSuperMoveState(NpcControl fighter)
    {
        _atkDirection = Vector2.zero;
        _stateID = StateID.SuperMoveStateID;
        _parent = fighter;
    }
    public override void LoadData()
    {
        stateData = _parent.currentPowerData.superMoveData;
    }
    public override void EnterState()
    {
        _runStateTime = 0;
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
        _isHitOP = true;
        // Restarting the timer makes endAtkTime count from the hit rather than from the start of
        // the dash.
        _runStateTime = 0;
        _parent.ghostEffect.StopGhostFx();
        _parent.animator.Play(AnimationIndex.SUPER_ATK);
        _parent.audioHandle.PlaySound(stateData.atkSound);
    }

    public override void CheckNextState()
    {
        if (_isHitOP)
        {
            if (_runStateTime > stateData.endAtkTime)
            {
                _parent.aiControl.StrongAtkThinging();
            }
        }
        else
        {
            if(_runStateTime > stateData.endMoveTime)
            {
                _parent.aiControl.EndCurrentTask();
            }
        }
    }

    public override void ExcuseState()
    {
        // Movement happens only before a hit and only within moveTime.
        if (!_isHitOP && _runStateTime < stateData.moveTime)
        {
            Vector2 movement = _atkDirection * _pushSpeed * Time.deltaTime;
            _parent.moveHandler.moveATK(movement);
            if (_pushSpeed > 0)
            {
                // Each frame removes friction*speed*deltaTime. With speed 10, friction 5 and 0.02
                // s frames, it drops from 10 to 9.
                _pushSpeed = _pushSpeed - stateData.friction * _pushSpeed * Time.deltaTime;
            }
            else
            {
                // Reached only after the speed has fallen to zero or below, which happens when
                // friction*deltaTime exceeds 1.
                _pushSpeed = 0;
            }
        }
        else
        {
            // Stops the trail once the dash time is over or a hit has landed; it is called on
            // every such frame.
            _parent.ghostEffect.StopGhostFx();
        }
        _runStateTime += Time.deltaTime;
    }

    public override void ExitState()
    {
        _parent.ghostEffect.StopGhostFx();
    }
}
