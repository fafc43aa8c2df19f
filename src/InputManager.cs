using UnityEngine;

/// <summary>
/// The player's controls, read once a frame by PlayerControl: the stick and the battle buttons.
/// </summary>
public class InputManager
{
	public float moveX;
	public float moveY;

	/// <summary>
	/// Held buttons. Holding attack chains the combo; holding ki fires again after each shot.
	/// </summary>
	public bool attack;
	public bool ki;
	public bool charge;
	public bool blockHold;

	/// <summary>
	/// True only on the frame the block button went down (starts a counter while charging).
	/// </summary>
	public bool blockPress;
	public bool teleport;

	public void UpdateInput()
	{
		moveX = Input.GetAxisRaw("Horizontal");
		moveY = Input.GetAxisRaw("Vertical");
		attack = Input.GetButton("Attack");
		ki = Input.GetButton("Ki");
		charge = Input.GetButton("Charge");
		blockHold = Input.GetButton("Block");
		blockPress = Input.GetButtonDown("Block");
		// A teleport is a press, so one press makes one dash.
		teleport = Input.GetButtonDown("Teleport");
	}
}
