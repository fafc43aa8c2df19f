using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>Starts games on fresh save folders and removes the folders afterwards.</summary>
public class GameFixture : IDisposable
{
	readonly List<string> folders = new List<string>();

	/// <summary>A booted game on a fresh data folder, run until the main menu is up.</summary>
	public Session StartAtMenu(bool leaks = false)
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		folders.Add(dir);
		var session = new Session(dir, leaks);
		session.Boot();
		for (int frame = 0; frame < 300 && session.ActiveView() != "MenuView"; frame++)
			EngineHost.Step();
		return session;
	}

	public void Dispose()
	{
		foreach (string dir in folders)
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
	}
}
