/*
 * Plays idle, faces the enemy each frame, and picks the next state from input in a fixed order:
 * block, charge, the normal special move, the first combo stage, movement, then dash.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
///  Player Idle state.
/// </summary>
public class PlayerIdleState : BasicState
{
	#region FIELDS
	private PlayerControl _parent;
	#endregion

	#region FUNCTION

    public override void CheckNextState()
	{
		// CHECK FOR BLOCK
		if (_parent.inputCtr.blockHold) {
			_parent.ChangeState (_parent.blockState);
		} 
		// CHECK FOR CHARGE ABILITY
		else if (_parent.inputCtr.charge) {
			_parent.ChangeState (_parent.chargeEnergyState);
		} 
		// CHECK FOR ULTIMATE
		else if (_parent.inputCtr.ki) {
			// If the special move refuses entry, the fighter stays idle and lower-priority inputs
			// are skipped this frame.
			if (_parent.normalMoveState.CanEnterState ()) {
				_parent.ChangeState (_parent.normalMoveState);
			}
		} 
		// CHECK FOR ATTACK
		else if (_parent.inputCtr.attack) {
			_parent.ChangeState (_parent.atkComboState [0]);
		}
		// CHECK FOR MOVE
		else if ((_parent.inputCtr.moveX != 0 || _parent.inputCtr.moveY != 0)) {
			_parent.ChangeState (_parent.moveState);
		} 
		// CHECK FOR DASH ATTACK
		else if (_parent.inputCtr.teleport) {
			// A refused dash also leaves the fighter idle.
			if (_parent.dashState.CanEnterState ()) {
				_parent.ChangeState (_parent.dashState);
			}
		}
	}

	public override void LoadData ()
	{		
	}

    public override void EnterState()
    {
		_parent.animator.Play(AnimationIndex.IDLE);
    }

    public override void ExcuseState()
    {                
		_parent.UpdateFacingEnemy();
	}
                
    public override void ExitState()
    {        
    }
    #endregion

	public PlayerIdleState (PlayerControl fighter)
	{
		_stateID = StateID.IdleStateID;
		_parent = fighter;
	}
}
