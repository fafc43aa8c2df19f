using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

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
		GameObject cameraGo = Child(rig.transform, "Main Camera");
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

		gui.menuBtn = ButtonOn(t, "BTN_MENU", "", gui.OnPauseClick);
		// Shown in a beam clash: each press of attack pushes the beam.
		gui.pushBtn = ButtonOn(t, "BTN_PUSH", "PUSH", null);

		gui.readyFX = Label(t, "ReadyFX", "READY").gameObject;
		gui.fightFX = Label(t, "FightFX", "FIGHT").gameObject;
		gui.winFX = Label(t, "WinFX", "K.O.").gameObject;
		gui.loseFX = Label(t, "LoseFX", "K.O.").gameObject;

		GameObject pause = Child(t, "PausePanel");
		Label(pause.transform, "PauseTitle", "PAUSE");
		ButtonOn(pause.transform, "BTN_RESUME", "", gui.OnResumeClick);
		ButtonOn(pause.transform, "BTN_QUIT", "", gui.OnMenuClick);
		gui.pausePanel = pause;

		GameObject win = Child(t, "WinPanel");
		Label(win.transform, "WinTitle", "YOU WIN");
		gui.rewardText = Label(win.transform, "Reward", "");
		gui.nextBtn = ButtonOn(win.transform, "BTN_NEXT", "", gui.OnNextClick);
		ButtonOn(win.transform, "BTN_WIN_REPLAY", "", gui.OnReplayClick);
		ButtonOn(win.transform, "BTN_WIN_MENU", "", gui.OnMenuClick);
		gui.winPanel = win;

		GameObject lose = Child(t, "LosePanel");
		Label(lose.transform, "LoseTitle", "YOU LOSE");
		gui.reviveBtn = ButtonOn(lose.transform, "BTN_REVIVE", "", gui.OnReviveClick);
		ButtonOn(lose.transform, "BTN_LOSE_REPLAY", "", gui.OnReplayClick);
		ButtonOn(lose.transform, "BTN_LOSE_MENU", "", gui.OnMenuClick);
		gui.losePanel = lose;
	}

	/// <summary>Avatar, HP bar with its trailing bar (full), and the KI text.</summary>
	static Hub BuildHub(Transform parent, string name)
	{
		GameObject go = Child(parent, name);
		Hub hub = go.AddComponent<Hub>();
		hub.IMG_AVATAR = Child(go.transform, "IMG_AVATAR").AddComponent<Image>();
		hub.IMG_HP = Child(go.transform, "IMG_HP").AddComponent<Image>();
		hub.IMG_DELAYHP = Child(go.transform, "IMG_DELAYHP").AddComponent<Image>();
		hub.TXT_KI = Label(go.transform, "TXT_KI", "");
		return hub;
	}

	static GameObject Child(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>();
		go.transform.SetParent(parent, false);
		return go;
	}

	static Text Label(Transform parent, string name, string text)
	{
		Text label = Child(parent, name).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static GameObject ButtonOn(Transform parent, string name, string caption, UnityAction onClick)
	{
		GameObject go = Child(parent, name);
		Image image = go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		button.image = image;
		if (onClick != null) {
			button.onClick.AddListener(onClick);
		}
		if (caption.Length > 0) {
			Label(go.transform, "Caption", caption);
		}
		return go;
	}
}
