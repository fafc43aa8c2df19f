/*
 * Closing this view plays the back sound, then returns to the previous view.
 */
using UnityEngine;

public class HelpView : View
{
	public void OnClose ()
	{
		SingletonMono<AudioManager>.Instance.PlaySound( MenuSoundIndex.BACK );
		ViewManager.SwitchPrevious ();
	}
}
