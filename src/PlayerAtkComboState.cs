/*
 * One of four attack-combo stages, chosen by the index given to the constructor; LoadData reads
 * that stage's entry from the current power data's attack table and must run before EnterState.
 * Each frame ExcuseState pushes the fighter along the attack direction, starting at spdMax and
 * losing friction units per second, until a hit is reported through ReloadState or moveTime
 * passes. CheckNextState chains to the next stage when attack is pressed after changeTime, or at
 * the last stage lets block, charge or the normal special move cut in. After endTime it returns to
 * move or idle, and a landed hit restores ki on exit.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Player attack combo state.
/// </summary>
public class PlayerAtkComboState : BasicState
{
	#region FIELDS
	private int _comboIndex;

	private PlayerControl _parent;

	private float _runStateTime;

	private AtkStateData stateData;

	private float _atkSpeed;

	private bool _isHitOP;
	private bool _isHitBlock;

	private Vector2 _atkDirection = Vector2.zero;

    #endregion

    #region FUNCTION

    public PlayerAtkComboState(PlayerControl fighter,int comboIndex)
    {		
		_stateID = StateID.AtkComboStateID;
		_parent = fighter;
        _comboIndex = comboIndex;
    }

	public override void LoadData ()
	{
		stateData = _parent.currentPowerData.atkData [_comboIndex];
	}

    public override void EnterState()
    {
		_runStateTime = 0;
		_atkSpeed = stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();
		_isHitOP = false;
		_isHitBlock = false;
		// An index outside 0 to 3 plays no animation, and the current animation keeps running.
		if (_comboIndex == 0) {
			_parent.animator.Play (AnimationIndex.ATK_COMBO_0);
		} else if (_comboIndex == 1) {
			_parent.animator.Play (AnimationIndex.ATK_COMBO_1);
		} else if (_comboIndex == 2) {
			_parent.animator.Play (AnimationIndex.ATK_COMBO_2);
		} else if (_comboIndex == 3) {
			_parent.animator.Play (AnimationIndex.ATK_COMBO_3);
		}
		_parent.UpdateFacingEnemy ();
		_parent.ghostEffect.RunGhostFx (_parent.currentPowerData.ghostColor);
		//Sound
		_parent.audioHandle.PlaySound (stateData.atkSound);
    }

	public override void ReloadState (ReloadStateParam reloadData)
	{
		// Callers must pass an AtkReloadParam, since the cast result is read without a null check.
		AtkReloadParam data = reloadData as AtkReloadParam;
		_isHitOP = data.isHitOP;
		_isHitBlock = data.isHitBlock;
	}

    public override void ExcuseState()
    {
		// The lunge stops as soon as the opponent or a block is hit, or once moveTime is reached;
		// from then on only the ghost trail is stopped each frame.
		if (!_isHitOP && !_isHitBlock && _runStateTime < stateData.moveTime) {
			Vector2 forwardForce = _atkDirection * _atkSpeed * Time.deltaTime;
			_parent.moveHandler.moveATK (forwardForce);

			// Speed drops linearly, so spdMax 300 with friction 600 reaches zero after 0.5 s; a
			// value pushed below zero is reset to 0 on the next frame.
			if (_atkSpeed > 0) {
				_atkSpeed -= stateData.friction * Time.deltaTime;
			} else {
				_atkSpeed = 0;
			}
		} else {
			_parent.ghostEffect.StopGhostFx ();
		}

		_runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
		// endTime is tested first, so past it no combo or ability input is read.
		if (_runStateTime > stateData.endTime) {
			if (_parent.inputCtr.moveX != 0 || _parent.inputCtr.moveY != 0) {
				_parent.ChangeState (_parent.moveState);
			} else {
				_parent.ChangeState (_parent.idleState);
			}
		} else if (_runStateTime > stateData.changeTime) {
			// Stages 0 to 2 can chain forward, and stage 3 is the last, so it offers other
			// abilities instead.
			if (_comboIndex < 3) {
				// CHECK FOR ATK COMBO
				if (_parent.inputCtr.attack) {
					_parent.ChangeState (_parent.atkComboState [_comboIndex + 1]);
				}
			} else {
				// CHECK FOR OTHER ABILITY
				if (_parent.inputCtr.blockHold) {
					_parent.ChangeState (_parent.blockState);
				}
				// CHECK FOR CHARGE ABILITY
				else if (_parent.inputCtr.charge) {
					_parent.ChangeState (_parent.chargeEnergyState);
				}
				// CHECK FOR SUPER ABILITY
				else if (_parent.inputCtr.ki) {
					if (_parent.normalMoveState.CanEnterState ()) {
						_parent.ChangeState (_parent.normalMoveState);
					}
				}
			}
		} 
    }

    public override void ExitState()
    {
		// Ki is recovered only when this stage hit the opponent and ki is below the current
		// level's maximum.
		if (_isHitOP && _parent.KI < _parent.currentPowerData.maxKI) {
			_parent.RecoveryKI ();
		}

		_parent.ghostEffect.StopGhostFx ();
    }
    #endregion
}
