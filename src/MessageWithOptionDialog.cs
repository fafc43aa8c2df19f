using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message with an option button and a back button; each closes the dialog first, then runs
/// its callback when one is given.
/// </summary>
public class MessageWithOptionDialog : BaseDialog
{
	public Text LBL_MSG;
	public Text LBL_OPTION;
	public Text LBL_BACK;

	Action onOption;
	Action onBack;

	public override void Setup(DialogParams dialogParams)
	{
		MessageWithOptionDialogParams optionParams = dialogParams as MessageWithOptionDialogParams;
		if (optionParams == null)
		{
			optionParams = new MessageWithOptionDialogParams();
		}
		LBL_MSG.text = optionParams.msg ?? string.Empty;
		LBL_OPTION.text = optionParams.option ?? string.Empty;
		if (optionParams.defaultOption != null)
		{
			LBL_BACK.text = optionParams.defaultOption;
		}
		onOption = optionParams.OnOptionButton;
		onBack = optionParams.OnBackButton;
	}

	public void OnOption()
	{
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Close(this);
		if (onOption != null)
		{
			onOption();
		}
	}

	public void OnBack()
	{
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.BACK);
		DialogManager.Close(this);
		if (onBack != null)
		{
			onBack();
		}
	}
}
