using UnityEngine;

/// <summary>
/// Shows the main scene's dialogs: the children of the scene's ViewContainerObject named after
/// their DialogIndex, hidden until shown.
/// </summary>
public static class DialogManager
{
	public static BaseDialog Show(DialogIndex index, DialogParams dialogParams = null)
	{
		BaseDialog dialog = GetDialog(index);
		if (dialog == null)
		{
			Debug.LogError("No dialog " + index + " in the scene");
			return null;
		}
		dialog.gameObject.SetActive(true);
		dialog.Setup(dialogParams);
		dialog.WalkIn();
		return dialog;
	}

	/// <summary>
	/// Hides the dialog, then lets it walk out.
	/// </summary>
	public static void Close(BaseDialog dialog)
	{
		dialog.gameObject.SetActive(false);
		dialog.WalkOut();
	}

	public static BaseDialog GetDialog(DialogIndex index)
	{
		ViewContainerObject container = (ViewContainerObject)Object.FindObjectOfType(typeof(ViewContainerObject));
		if (container == null)
		{
			return null;
		}
		Transform child = container.transform_.Find(index.ToString());
		return child != null ? child.GetComponent<BaseDialog>() : null;
	}
}
