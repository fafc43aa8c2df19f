/*
 * Ends the loading overlay on entry; closing or going back plays the back sound, then starts the
 * overlay with a callback that switches to the previous view.
 */
using UnityEngine;

public class CreditView : View {
	public override void WalkedIn (){
		SingletonMono<GlobalGUI>.Instance.loadUIView.EndLoadView();
	}

	public void OnClose (){
		SingletonMono<AudioManager>.Instance.PlaySound (MenuSoundIndex.BACK);
		SingletonMono<GlobalGUI>.Instance.loadUIView.StartoadView (()=> {
			ViewManager.SwitchPrevious();
		});
	}
	/// <summary>
	/// Same steps as OnClose, so both exits behave identically.
	/// </summary>
	public void OnBackPressed(){
		SingletonMono<AudioManager>.Instance.PlaySound (MenuSoundIndex.BACK);
		SingletonMono<GlobalGUI>.Instance.loadUIView.StartoadView (()=> {
			ViewManager.SwitchPrevious();
		});
	}
}
