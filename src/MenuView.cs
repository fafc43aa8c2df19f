/*
 * The main menu view. It shows the zeni and diamond totals and the music and sound off marks, and
 * its buttons lead to other views. Setup and both toggles call Refresh, which reads every value
 * again from DataManager. Walking in starts the MAIN music and ends the global loading view, and
 * walking out stops the music. Most buttons go through OpenView, which plays a click and switches
 * view inside the callback it hands to the loading view's StartoadView.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu: play, shop, tutorial, credits, help, and the music and sound switches.
/// </summary>
public class MenuView : View
{
	public Text LBL_ZENIE;
	public Text LBL_DIAMOND;
	public GameObject OBJ_MUSIC_OFF;
	public GameObject OBJ_SOUND_OFF;

	public override bool PreWalkIn()
	{
		// The ARCADE UI2D panel is shown before the base class decides whether the walk-in goes
		// ahead.
		SingletonMono<UI2DManager>.Instance.ShowUI(UI2DManager.UI2D.ARCADE);
		return base.PreWalkIn();
	}

	public override void Setup(ViewParams viewParams)
	{
		Refresh();
	}

	public override void Refresh()
	{
		LBL_ZENIE.text = SingletonMono<DataManager>.Instance.zeni.ToString();
		LBL_DIAMOND.text = SingletonMono<DataManager>.Instance.diamond.ToString();
		// Each off mark is active exactly when its setting is off.
		OBJ_MUSIC_OFF.SetActive(!SingletonMono<DataManager>.Instance.isMusicOn);
		OBJ_SOUND_OFF.SetActive(!SingletonMono<DataManager>.Instance.isSoundOn);
	}

	public override void WalkedIn()
	{
		SingletonMono<AudioManager>.Instance.PlayMusic(MusicIndex.MAIN);
		SingletonMono<GlobalGUI>.Instance.loadUIView.EndLoadView();
	}

	public override void WalkedOut()
	{
		SingletonMono<AudioManager>.Instance.StopMusic();
	}

	public void OnPlay()
	{
		OpenView(ViewIndex.SelectModeView);
	}

	public void OnShop()
	{
		OpenView(ViewIndex.ShopView);
	}

	public void OnTutorial()
	{
		OpenView(ViewIndex.TutorialView);
	}

	public void OnCredit()
	{
		OpenView(ViewIndex.CreditView);
	}

	/// <summary>
	/// The help view does not end a loading view, so it opens without one.
	/// </summary>
	public void OnHelp()
	{
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CLICK);
		ViewManager.SwitchView(ViewIndex.HelpView);
	}

	public void OnMusic()
	{
		// The click plays before the flag flips, and the music then starts or stops to match the
		// new setting.
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CLICK);
		DataManager dataManager = SingletonMono<DataManager>.Instance;
		dataManager.isMusicOn = !dataManager.isMusicOn;
		if (dataManager.isMusicOn)
		{
			SingletonMono<AudioManager>.Instance.PlayMusic(MusicIndex.MAIN);
		}
		else
		{
			SingletonMono<AudioManager>.Instance.StopMusic();
		}
		Refresh();
	}

	public void OnSound()
	{
		DataManager dataManager = SingletonMono<DataManager>.Instance;
		dataManager.isSoundOn = !dataManager.isSoundOn;
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CLICK);
		Refresh();
	}

	void OpenView(ViewIndex index)
	{
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CLICK);
		SingletonMono<GlobalGUI>.Instance.loadUIView.StartoadView(() =>
		{
			ViewManager.SwitchView(index);
		});
	}
}
