/*
 * Shows the text from MessageDialogParams and closes itself with a click on OK; null or any other
 * params type gives an empty message.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageDialog : BaseDialog
{
	public Text LBL_MSG;

	public override void Setup(DialogParams dialogParams)
	{
		MessageDialogParams messageParams = dialogParams as MessageDialogParams;
		LBL_MSG.text = messageParams != null ? messageParams.msg : string.Empty;
	}

	public void OnOK()
	{
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Close(this);
	}
}
