using UnityEngine;
#if !UNITY_EDITOR || UNITY_EDITOR_WIN
using Obfuscator = ObfuscatorRelease;
#else
using Obfuscator = ObfuscatorDebug;
#endif

public class HelpView : View
{
	public void OnClose ()
	{
		SingletonMono<AudioManager>.Instance.PlaySound( MenuSoundIndex.BACK );
		ViewManager.SwitchPrevious ();
	}
}
