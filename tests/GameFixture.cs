using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>Starts games on fresh save folders and removes the folders afterwards.</summary>
public class GameFixture : IDisposable
{
	readonly List<string> folders = new List<string>();

	/// <summary>A booted game on a fresh data folder, run until the main menu is up.</summary>
	public Session StartAtMenu(bool leaks = false)
	{
		return StartAtMenu(NewFolder(), leaks);
	}

	/// <summary>A booted game on the given data folder (a save left there is loaded).</summary>
	public Session StartAtMenu(string dir, bool leaks = false)
	{
		var session = new Session(dir, leaks);
		session.Boot();
		for (int frame = 0; frame < 300 && session.ActiveView() != "MenuView"; frame++)
			EngineHost.Step();
		return session;
	}

	/// <summary>A new empty data folder, removed with the fixture.</summary>
	public string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		folders.Add(dir);
		return dir;
	}

	/// <summary>The save file as the running game last wrote it.</summary>
	public static GameSaveData ReadSave()
	{
		return JsonConvert.DeserializeObject<GameSaveData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.json")));
	}

	/// <summary>A booted game run from the menu through the mode, the arcade screen and the booster dialog
	/// into a battle (mode: OnNormal, OnSurvival, OnTraining), until the fight has started.</summary>
	public Session StartBattle(string mode = "OnNormal")
	{
		Session session = StartAtMenu();
		foreach (string line in new[] { "MenuView.OnPlay", "wait 2", "SelectModeView." + mode, "wait 2", "ArcadeView.OnFight",
			"BoosterDialog.OnFight", "wait 9" })
			session.Do(line);
		return session;
	}

	public void Dispose()
	{
		foreach (string dir in folders)
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
	}
}

public static class SessionSteps
{
	/// <summary>Runs the command lines in turn; returns what they printed.</summary>
	public static string Run(this Session session, params string[] lines)
	{
		string output = "";
		foreach (string line in lines)
			output += session.Do(line);
		return output;
	}

	/// <summary>The shown dialog's type name, or "none".</summary>
	public static string ActiveDialog(this Session session)
	{
		string first = session.Summary().Split('\n')[0];
		return first.Substring(first.IndexOf("dialog: ") + 8).Trim();
	}
}

/// <summary>The battle's fighters, and frames run until something happens.</summary>
public static class Battle
{
	public static PlayerControl Player()
	{
		return (PlayerControl)Object.FindObjectOfType(typeof(PlayerControl));
	}

	public static NpcControl Npc()
	{
		return (NpcControl)Object.FindObjectOfType(typeof(NpcControl));
	}

	/// <summary>Runs frames until the condition holds (true) or the time is up (false).</summary>
	public static bool Until(Func<bool> condition, float seconds = 5f)
	{
		for (float t = 0f; t < seconds; t += EngineHost.FrameTime) {
			if (condition())
				return true;
			EngineHost.Step();
		}
		return condition();
	}
}
