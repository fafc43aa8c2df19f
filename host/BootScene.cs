using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Stands in for the Unity boot scene file (build index 0): the objects it holds, their
/// components and inspector fields, built in code. Every object is kept across scene loads.
/// Art is blank: no sprites, silent clips.
/// </summary>
public static class BootScene
{
	public static void Build(bool leaks)
	{
		// The menu's pictures are assets, ready before anything loads them.
		MenuPrefabs.RegisterMenu();

		Root("BootGameManager").AddComponent<BootGameManager>();

		GameObject globalGo = Root("GlobalGUI");
		GlobalGUI global = globalGo.AddComponent<GlobalGUI>();
		global.loadMainMenu = BuildLoadMainMenu(globalGo.transform);
		global.loadBattle = BuildLoadBattle(globalGo.transform);
		global.loadUIView = BuildLoadUIView(globalGo.transform);
		global.cheatMask = MenuKit.Child(globalGo.transform, "CheatMask");
		global.cheatMask.SetActive(false);
		global.GrayscaleMaterial = MenuKit.NewMaterial("Grayscale");

		GameObject audioGo = Root("AudioManager");
		AudioManager audio = audioGo.AddComponent<AudioManager>();
		Array soundIndexes = Enum.GetValues(typeof(MenuSoundIndex));
		audio.sounds = new MenuSound[soundIndexes.Length];
		for (int i = 0; i < soundIndexes.Length; i++) {
			MenuSoundIndex index = (MenuSoundIndex)soundIndexes.GetValue(i);
			audio.sounds[i] = new MenuSound { clip = MenuKit.NewClip("sound_" + index), volume = 1f, pitch = 1f, soundIndex = index };
		}
		Array musicIndexes = Enum.GetValues(typeof(MusicIndex));
		audio.musics = new Music[musicIndexes.Length];
		for (int i = 0; i < musicIndexes.Length; i++) {
			MusicIndex index = (MusicIndex)musicIndexes.GetValue(i);
			audio.musics[i] = new Music { clip = MenuKit.NewClip("music_" + index), volume = 1f, pitch = 1f, musicIndex = index };
		}

		Root("AdsManager").AddComponent<AdsManager>();
		Root("TrackingManager").AddComponent<TrackingManager>();
		if (leaks)
			Root("DetectLeaks").AddComponent<DetectLeaks>();
	}

	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		Object.DontDestroyOnLoad(go);
		return go;
	}

	/// <summary>A hidden loading canvas: CanvasGroup at alpha 0, a progress text, a loading image.</summary>
	static GameObject LoadingCanvas(Transform parent, string name, out CanvasGroup canv, out Text progress, out Image image)
	{
		GameObject go = MenuKit.Child(parent, name);
		canv = go.AddComponent<CanvasGroup>();
		canv.alpha = 0f;
		progress = MenuKit.Label(go.transform, "ProgressText", "");
		image = MenuKit.Picture(go.transform, "LoadingImage");
		go.SetActive(false);
		return go;
	}

	static LoadMainMenu BuildLoadMainMenu(Transform parent)
	{
		CanvasGroup canv; Text progress; Image image;
		LoadMainMenu load = LoadingCanvas(parent, "LoadMainMenu", out canv, out progress, out image).AddComponent<LoadMainMenu>();
		load.canv = canv;
		load.progressTx = progress;
		load.LoadingImage = image;
		return load;
	}

	static LoadBattle BuildLoadBattle(Transform parent)
	{
		CanvasGroup canv; Text progress; Image image;
		LoadBattle load = LoadingCanvas(parent, "LoadBattle", out canv, out progress, out image).AddComponent<LoadBattle>();
		load.canv = canv;
		load.progressTx = progress;
		load.LoadingImage = image;
		return load;
	}

	static LoadUIView BuildLoadUIView(Transform parent)
	{
		CanvasGroup canv; Text progress; Image image;
		LoadUIView load = LoadingCanvas(parent, "LoadUIView", out canv, out progress, out image).AddComponent<LoadUIView>();
		load.canv = canv;
		return load;
	}
}
