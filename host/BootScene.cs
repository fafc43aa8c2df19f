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
		Root("BootGameManager").AddComponent<BootGameManager>();

		GameObject globalGo = Root("GlobalGUI");
		GlobalGUI global = globalGo.AddComponent<GlobalGUI>();
		global.loadMainMenu = LoadingCanvas<LoadMainMenu>(globalGo.transform, (load, canv, progress, image) => {
			load.canv = canv;
			load.progressTx = progress;
			load.LoadingImage = image;
		});
		global.loadBattle = LoadingCanvas<LoadBattle>(globalGo.transform, (load, canv, progress, image) => {
			load.canv = canv;
			load.progressTx = progress;
			load.LoadingImage = image;
		});
		global.loadUIView = LoadingCanvas<LoadUIView>(globalGo.transform, (load, canv, progress, image) => load.canv = canv);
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

	/// <summary>
	/// A hidden loading canvas named after its component T: CanvasGroup at alpha 0, a progress
	/// text, a loading image; wire sets the component's fields to them.
	/// </summary>
	static T LoadingCanvas<T>(Transform parent, Action<T, CanvasGroup, Text, Image> wire) where T : Component
	{
		GameObject go = MenuKit.Child(parent, typeof(T).Name);
		CanvasGroup canv = go.AddComponent<CanvasGroup>();
		canv.alpha = 0f;
		Text progress = MenuKit.Label(go.transform, "ProgressText", "");
		Image image = MenuKit.Picture(go.transform, "LoadingImage");
		go.SetActive(false);
		T load = go.AddComponent<T>();
		wire(load, canv, progress, image);
		return load;
	}
}
