using UnityEngine;

/// <summary>
/// Stands in for the Unity battle scene file (build index 2): the InGameManager (which builds the
/// map and both fighters from the prefabs), the camera rig (CameraFxHandle, with the main Camera
/// and its CameraShake on a child), and the InGameGUI canvas: both hubs, the pause and push
/// buttons, the intro and result effects and the pause, win and lose panels. Buttons are named
/// uniquely so that a click by name reaches them. Art is blank.
/// </summary>
public static class BattleScene
{
	public static void Build()
	{
		new GameObject("InGameManager").AddComponent<InGameManager>();

		GameObject rig = new GameObject("CameraFx");
		rig.transform.position = new Vector3(0f, 100f, -30f);
		rig.AddComponent<CameraFxHandle>();
		GameObject cameraGo = MenuKit.Child(rig.transform, "Main Camera");
		cameraGo.tag = "MainCamera";
		Camera camera = cameraGo.AddComponent<Camera>();
		camera.orthographicSize = 130f;
		cameraGo.AddComponent<CameraShake>();

		BuildGUI();
	}

	static void BuildGUI()
	{
		GameObject go = new GameObject("InGameGUI");
		go.AddComponent<RectTransform>();
		go.AddComponent<Canvas>();
		InGameGUI gui = go.AddComponent<InGameGUI>();
		Transform t = go.transform;

		gui.p1Hub = BuildHub(t, "P1Hub");
		gui.p2Hub = BuildHub(t, "P2Hub");

		gui.menuBtn = MenuKit.ButtonOn(t, "BTN_MENU", gui.OnPauseClick).gameObject;
		// Shown in a beam clash: each press of attack pushes the beam.
		gui.pushBtn = MenuKit.ButtonOn(t, "BTN_PUSH", null).gameObject;
		MenuKit.Label(gui.pushBtn.transform, "Caption", "PUSH");

		gui.readyFX = MenuKit.Label(t, "ReadyFX", "READY").gameObject;
		gui.fightFX = MenuKit.Label(t, "FightFX", "FIGHT").gameObject;
		gui.winFX = MenuKit.Label(t, "WinFX", "K.O.").gameObject;
		gui.loseFX = MenuKit.Label(t, "LoseFX", "K.O.").gameObject;

		GameObject pause = MenuKit.Child(t, "PausePanel");
		MenuKit.Label(pause.transform, "PauseTitle", "PAUSE");
		MenuKit.ButtonOn(pause.transform, "BTN_RESUME", gui.OnResumeClick);
		MenuKit.ButtonOn(pause.transform, "BTN_QUIT", gui.OnMenuClick);
		gui.pausePanel = pause;

		GameObject win = MenuKit.Child(t, "WinPanel");
		MenuKit.Label(win.transform, "WinTitle", "YOU WIN");
		gui.rewardText = MenuKit.Label(win.transform, "Reward", "");
		gui.nextBtn = MenuKit.ButtonOn(win.transform, "BTN_NEXT", gui.OnNextClick).gameObject;
		MenuKit.ButtonOn(win.transform, "BTN_WIN_REPLAY", gui.OnReplayClick);
		MenuKit.ButtonOn(win.transform, "BTN_WIN_MENU", gui.OnMenuClick);
		gui.winPanel = win;

		GameObject lose = MenuKit.Child(t, "LosePanel");
		MenuKit.Label(lose.transform, "LoseTitle", "YOU LOSE");
		gui.reviveBtn = MenuKit.ButtonOn(lose.transform, "BTN_REVIVE", gui.OnReviveClick).gameObject;
		MenuKit.ButtonOn(lose.transform, "BTN_LOSE_REPLAY", gui.OnReplayClick);
		MenuKit.ButtonOn(lose.transform, "BTN_LOSE_MENU", gui.OnMenuClick);
		gui.losePanel = lose;
	}

	/// <summary>Avatar, HP bar with its trailing bar (full), and the KI text.</summary>
	static Hub BuildHub(Transform parent, string name)
	{
		GameObject go = MenuKit.Child(parent, name);
		Hub hub = go.AddComponent<Hub>();
		hub.IMG_AVATAR = MenuKit.Picture(go.transform, "IMG_AVATAR");
		hub.IMG_HP = MenuKit.Picture(go.transform, "IMG_HP");
		hub.IMG_DELAYHP = MenuKit.Picture(go.transform, "IMG_DELAYHP");
		hub.TXT_KI = MenuKit.Label(go.transform, "TXT_KI", "");
		return hub;
	}
}
