using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chooses the game mode: normal, survival and training go to the arcade fighter list, versus
/// to the versus list. The difficulty is the save's.
/// </summary>
public class SelectModeView : View
{
	public Text LBL_DIFFICULT;

	public override bool PreWalkIn()
	{
		SingletonMono<UI2DManager>.Instance.ShowUI(UI2DManager.UI2D.ARCADE);
		return base.PreWalkIn();
	}

	public override void Setup(ViewParams viewParams)
	{
		Refresh();
	}

	public override void Refresh()
	{
		LBL_DIFFICULT.text = SingletonMono<DataManager>.Instance.saveData.gameDifficult.ToString();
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

	public void OnNormal()
	{
		StartMode(GameMode.NORMAL, ViewIndex.ArcadeView);
	}

	public void OnVersus()
	{
		StartMode(GameMode.VERSUS, ViewIndex.VersusView);
	}

	public void OnSurvival()
	{
		StartMode(GameMode.SURVIVAL, ViewIndex.ArcadeView);
	}

	public void OnTraining()
	{
		StartMode(GameMode.TRANING, ViewIndex.ArcadeView);
	}

	/// <summary>
	/// Steps through the difficulties and wraps after the last one.
	/// </summary>
	public void OnChangeDifficult()
	{
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CLICK);
		GameSaveData saveData = SingletonMono<DataManager>.Instance.saveData;
		int count = Enum.GetValues(typeof(GameDifficult)).Length;
		saveData.gameDifficult = (GameDifficult)(((int)saveData.gameDifficult + 1) % count);
		SingletonMono<DataManager>.Instance.SaveData();
		Refresh();
	}

	public void OnBack()
	{
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.BACK);
		SingletonMono<GlobalGUI>.Instance.loadUIView.StartoadView(() =>
		{
			ViewManager.SwitchView(ViewIndex.MenuView);
		});
	}

	/// <summary>
	/// A new mode starts without boosts; the booster dialog switches them on for a match.
	/// </summary>
	void StartMode(GameMode mode, ViewIndex view)
	{
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CLICK);
		GameManager gameManager = SingletonMono<GameManager>.Instance;
		gameManager.gameMode = mode;
		gameManager.BoostHp = false;
		gameManager.BoostPower = false;
		gameManager.BoostKi = false;
		SingletonMono<GlobalGUI>.Instance.loadUIView.StartoadView(() =>
		{
			ViewManager.SwitchView(view);
		});
	}
}
