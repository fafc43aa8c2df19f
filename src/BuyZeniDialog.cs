/*
 * Shows the zeni amount passed in BuyZeniDialogParams and closes with a click sound on OK.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells how much zeni was bought.
/// </summary>
public class BuyZeniDialog : BaseDialog
{
	public Text LBL_ZENI;

	public override void Setup(DialogParams dialogParams)
	{
		BuyZeniDialogParams zeniParams = dialogParams as BuyZeniDialogParams;
		// Null or any other params type shows "0".
		LBL_ZENI.text = zeniParams != null ? zeniParams.zeni.ToString() : "0";
	}

	public void OnOK()
	{
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Close(this);
	}
}
