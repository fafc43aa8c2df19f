/*
 * Moves an NPC in the direction the AI writes into moveDirection. Each frame the velocity eases
 * toward direction × speed, gaining a vertical boost of 50 when heading toward the opponent
 * vertically. It is applied through the move handler and read back, then picks a move animation
 * with throttled dust effects. The AI's move decision runs on each check.
 */
using UnityEngine;

public class NPCMoveState : BasicState  {

    private NpcControl _parent;

	private Vector2 _velocity = Vector2.zero;
	/// <summary>
	/// This is the lerp factor: at 60 fps each frame closes about a third (20/60) of the gap to the
	/// target speed.
	/// </summary>
	private float smoothedMovementFactor = 20;

	public Vector2 moveDirection = Vector2.zero;
	/// <summary>
	/// This default is used until LoadData copies the current power level's moveSpd.
	/// </summary>
	private Vector2 moveSpeed = new Vector2(150, 100);
    private float timeSpamFX;

	public NPCMoveState(NpcControl fighter)
	{
		_stateID = StateID.MoveStateID;
        this._parent = fighter;
	}

	public override void LoadData()
	{
		moveSpeed = this._parent.currentPowerData.moveSpd;
	}

    public override void CheckNextState()
    {
        this._parent.aiControl.MoveStateThinking();
    }

	public override void ExcuseState() 
	{
		this._velocity.x = Mathf.Lerp (this._velocity.x, this.moveDirection.x * this.moveSpeed.x, Time.deltaTime * this.smoothedMovementFactor);

		Vector2 opDirection = this._parent.GetOpDirection();
		// Moving vertically toward the opponent adds 50 to the vertical speed: with moveSpeed.y
		// 100 and both directions negative, the target is -150 instead of -100.
		if (opDirection.y < 0 && this.moveDirection.y < 0)
		{
			this._velocity.y = Mathf.Lerp (this._velocity.y, this.moveDirection.y * (this.moveSpeed.y + 50), Time.deltaTime * this.smoothedMovementFactor);
		}
		else if (opDirection.y > 0 && this.moveDirection.y > 0)
		{
			this._velocity.y = Mathf.Lerp (this._velocity.y, this.moveDirection.y * (this.moveSpeed.y + 50), Time.deltaTime * this.smoothedMovementFactor);
		}
		else
		{
			this._velocity.y = Mathf.Lerp (this._velocity.y, this.moveDirection.y * this.moveSpeed.y, Time.deltaTime * this.smoothedMovementFactor);
		}
        
		this._parent.moveHandler.move (this._velocity * Time.deltaTime);
		this._velocity = this._parent.moveHandler.velocity;
		this._parent.UpdateFacingEnemy();
		this.UpdateAnimation();
	}

    private void SpawmMoveForwardFX(bool isFlip)
    {
        if (this._parent.moveHandler.isGrounded && this.timeSpamFX < 0f)
        {
            this._parent.effectSpam.SpawnMoveFX(isFlip);
            // Effects are throttled: forward dust spawns at most every 0.1 s and back smoke every
            // 0.2 s, counted down in UpdateAnimation.
            this.timeSpamFX = 0.1f;
        }
    }

    private void SpawmMoveBackFX()
    {
        if (this._parent.moveHandler.isGrounded && this.timeSpamFX < 0f)
        {
            this._parent.effectSpam.SpawnSmokeFX();
            this.timeSpamFX = 0.2f;
        }
    }

	private void UpdateAnimation()
	{
		// Ties favour horizontal, so a direction of (1, 1) uses the forward or back animations.
		if (Mathf.Abs (this.moveDirection.x) >= Mathf.Abs (this.moveDirection.y))
		{
			if (this.moveDirection.x > 0)
			{
				if (this._parent.isFacingRight)
				{
					this._parent.animator.Play(AnimationIndex.MOVE_FORWARD);
                    this.SpawmMoveForwardFX(false);
				}
				else
				{
					this._parent.animator.Play(AnimationIndex.MOVE_BACK);
                    this.SpawmMoveBackFX();
				}
			}
			else if (this.moveDirection.x < 0)
			{
				if (!this._parent.isFacingRight)
				{
					this._parent.animator.Play(AnimationIndex.MOVE_FORWARD);
                    this.SpawmMoveForwardFX(true);
				}
				else
				{
					this._parent.animator.Play(AnimationIndex.MOVE_BACK);
                    this.SpawmMoveBackFX();
				}
			}
		}
		else
		{
			if (this.moveDirection.y >= 0)
			{
				this._parent.animator.Play(AnimationIndex.MOVE_UP);
			}
			else 
			{
				// Moving down while grounded shows idle instead of the move-down pose.
				if (this._parent.moveHandler.isGrounded)
				{
					this._parent.animator.Play(AnimationIndex.IDLE);
				}
				else
				{
					this._parent.animator.Play(AnimationIndex.MOVE_DOWN);
				}
			}
		}

        if (this._parent.moveHandler.becameGroundedThisFrame)
        {
            this._parent.effectSpam.SpawnJumpFX();
        }

        if (this.timeSpamFX >= 0f)
        {
            this.timeSpamFX -= Time.deltaTime;
        }
    }

	public override void ExitState() 
	{
	}

    public override void EnterState()
    {
    }
}
