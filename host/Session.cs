/*
 * Runs one game from start to finish through EngineHost and reports on it as text. Boot resets the
 * engine, registers the scene builders and prefabs, loads scene 0 and reports what came up;
 * Program calls it before any Do or Summary. Do splits a command line into words, and Run sends
 * them to a button click, a key or axis input, a timed wait, or a reflective call written as
 * Type.Method. Every call runs inside Capture, so what it prints comes back as a string and an
 * exception becomes one line. Summary reads the live objects to list the views, dialogs, visible
 * labels and fighters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// One game on the stand-in engine: boots the boot scene, runs typed commands (taps on the game's
/// public methods, button clicks, battle input, waits) and describes what is on screen.
/// </summary>
public class Session
{
	/// <summary>
	/// Tap searches this assembly by type name, and Boot finds the Resources folder next to its
	/// file.
	/// </summary>
	static readonly Assembly game = typeof(BootGameManager).Assembly;
	/// <summary>
	/// Maps each key word in a command to the input button name sent to EngineHost.SetButton.
	/// </summary>
	static readonly Dictionary<string, string> buttons = new Dictionary<string, string> {
		{ "attack", "Attack" }, { "ki", "Ki" }, { "charge", "Charge" }, { "block", "Block" }, { "teleport", "Teleport" } };

	readonly string dataDir;
	readonly bool leaks;

	public Session(string dataDir, bool leaks = false)
	{
		this.dataDir = dataDir;
		this.leaks = leaks;
	}

	/// <summary>
	/// Sets up the engine, loads the boot scene and runs a few frames; returns what was logged and
	/// what the boot made ready (the game itself logs nothing there): configs, save, game.
	/// </summary>
	public string Boot()
	{
		// This is checked before Capture creates the folder. An existing but empty folder counts
		// as a new save.
		bool hadSave = Directory.Exists(dataDir) && Directory.EnumerateFileSystemEntries(dataDir).Any();
		return Capture(() => {
			EngineHost.Reset();
			EngineHost.ResourcesFolder = Path.Combine(Path.GetDirectoryName(game.Location), "Resources");
			Directory.CreateDirectory(dataDir);
			EngineHost.PersistentDataPath = Path.GetFullPath(dataDir);
			EngineHost.RegisterScene(0, () => BootScene.Build(leaks));
			EngineHost.RegisterScene(SceneIndex.MainScene, MainScene.Build);
			EngineHost.RegisterScene(SceneIndex.Battle, BattleScene.Build);
			Prefabs.Register();
			MenuPrefabs.RegisterMenu();
			SceneManager.LoadScene(0);
			// Three frames pass before the report reads ConfigDataManager, DataManager and
			// GameManager.
			EngineHost.Step(3);
			if (ConfigDataManager.configDailyMission == null)
				Console.WriteLine("configs: not loaded");
			else
				Console.WriteLine("configs: " + ConfigDataManager.configBattleMap.records.Count + " maps, "
					+ ConfigDataManager.configFighter.records.Count + " fighters, " + ConfigDataManager.configAI.records.Count + " AI, "
					+ ConfigDataManager.configGameMode.records.Count + " modes, " + ConfigDataManager.configDailyMission.records.Count + " daily missions");
			var data = Object.FindObjectOfType(typeof(DataManager)) as DataManager;
			if (data == null || data.saveData == null)
				Console.WriteLine("save: not loaded");
			else
				Console.WriteLine("save: " + (hadSave ? "read from " : "new in ") + dataDir + " (zeni " + data.zeni + ", diamond "
					+ data.diamond + ", " + (data.saveData.unlockCharacter == null ? 0 : data.saveData.unlockCharacter.Count) + " fighters unlocked)");
			var gm = Object.FindObjectOfType(typeof(GameManager)) as GameManager;
			Console.WriteLine(gm == null ? "game: not started" : "game: ready, first view " + gm.defaultViewIndex);
		});
	}

	/// <summary>Runs one command line and returns what it printed.</summary>
	public string Do(string line)
	{
		// A null separator splits on whitespace, and RemoveEmptyEntries drops repeated spaces, so
		// "wait   2" gives two words.
		return Capture(() => Run(line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries)));
	}

	void Run(string[] w)
	{
		if (w.Length == 0)
			return;
		string arg = w.Length > 1 ? w[1] : null;
		switch (w[0]) {
		case "click":
			Click(arg);
			return;
		case "press":
		case "hold":
		case "release":
			string button;
			if (arg == null || !buttons.TryGetValue(arg, out button)) {
				Console.WriteLine("unknown key: " + arg + " (keys: " + string.Join(", ", buttons.Keys) + ")");
				return;
			}
			// press and hold set the button down, and release sets it up. press lifts it after one
			// step, so it is held for exactly one frame.
			EngineHost.SetButton(button, w[0] != "release");
			if (w[0] == "press") {
				EngineHost.Step(1);
				EngineHost.SetButton(button, false);
			}
			return;
		case "move":
			// A missing vertical value becomes 0, so "move 1" gives horizontal 1 and vertical 0.
			// Both axes keep their values until the next move.
			EngineHost.SetAxis("Horizontal", Number(arg));
			EngineHost.SetAxis("Vertical", Number(w.Length > 2 ? w[2] : null));
			return;
		case "wait":
			EngineHost.RunSeconds(Number(arg));
			return;
		}
		// Only a dot after the first character counts, so "GlobalGUI.Foo 1 2" calls Foo with two
		// arguments, and ".Foo" is an unknown command.
		int dot = w[0].IndexOf('.');
		if (dot > 0)
			Tap(w[0].Substring(0, dot), w[0].Substring(dot + 1), w.Skip(1).ToArray());
		else
			Console.WriteLine("unknown command: " + w[0]);
	}

	static float Number(string s)
	{
		// The invariant culture makes "0.5" parse the same in every locale. Text that is not a
		// number throws, and Capture reports it.
		return s == null ? 0f : float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>Calls a public method on the active component of that type, as a scene button's persistent call would.</summary>
	static void Tap(string typeName, string methodName, string[] args)
	{
		// The first Component type with this simple name is used. If several objects of that type
		// exist, the first one found is called.
		Type type = game.GetTypes().FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
		Object target = type == null ? null : Object.FindObjectsOfType(type).FirstOrDefault();
		if (target == null) {
			Console.WriteLine("no active " + typeName);
			return;
		}
		// Methods are matched by name and argument count only. Among overloads with the same
		// count, the first one returned wins.
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
		if (method == null) {
			Console.WriteLine("no method " + typeName + "." + methodName + " taking " + args.Length + " argument(s)");
			return;
		}
		// Enum parameters take the integer value, so "2" becomes the enum member 2. Other
		// parameters are converted, so "1.5" becomes a float.
		object[] values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
			? Enum.ToObject(p.ParameterType, int.Parse(args[i], CultureInfo.InvariantCulture))
			: Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		method.Invoke(target, values);
	}

	static void Click(string name)
	{
		// GameObject.Find matches by name alone, which is why the scene builders give each button
		// a unique name.
		GameObject go = name == null ? null : GameObject.Find(name);
		Button button = go == null ? null : go.GetComponent<Button>();
		if (button == null)
			Console.WriteLine("no active button " + name);
		else if (!button.interactable)
			Console.WriteLine("button " + name + " is not interactable");
		else
			button.onClick.Invoke();
	}

	/// <summary>The active view's type name, or null.</summary>
	public string ActiveView()
	{
		return Names(typeof(View));
	}

	static string Names(Type type)
	{
		// Returns null instead of an empty string, so the caller can print "none".
		string names = string.Join(", ", Object.FindObjectsOfType(type).Select(o => o.GetType().Name));
		return names.Length == 0 ? null : names;
	}

	/// <summary>What is on screen: view, dialog, visible labels, the fighters; with --leaks the overlay.</summary>
	public string Summary()
	{
		var s = new System.Text.StringBuilder();
		s.AppendLine("view: " + (ActiveView() ?? "none") + "  dialog: " + (Names(typeof(BaseDialog)) ?? "none"));
		var texts = new List<string>();
		// The walk starts only from root objects, so each label is visited once.
		foreach (GameObject root in Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.transform.parent == null))
			Labels(root.transform, texts);
		s.AppendLine("texts: " + string.Join(" | ", texts));
		// The player is listed first, then the other fighters.
		foreach (BaseCharacter c in Object.FindObjectsOfType(typeof(BaseCharacter)).Cast<BaseCharacter>().OrderBy(c => c is PlayerControl ? 0 : 1)) {
			int hp = c.HP;
			float ki = c.KI;
			s.AppendLine(c.GetType().Name + ": HP " + hp + " KI " + ki.ToString("0.#", CultureInfo.InvariantCulture)
				+ " state " + (c.currentState == null ? "none" : c.currentState.GetType().Name));
		}
		if (leaks)
			s.AppendLine("leaks: " + string.Join(" | ", EngineHost.GuiLog));
		return s.ToString();
	}

	/// <summary>The visible labels under t, in hierarchy order.</summary>
	static void Labels(Transform t, List<string> texts)
	{
		// An inactive object hides its whole subtree, so the walk stops there.
		if (!t.gameObject.activeInHierarchy)
			return;
		Text text = t.GetComponent<Text>();
		// Newlines are replaced so each label stays on the one summary line.
		if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
			texts.Add(text.text.Replace("\n", " "));
		for (int i = 0; i < t.childCount; i++)
			Labels(t.GetChild(i), texts);
	}

	/// <summary>Ends the game: OnApplicationQuit to every live component.</summary>
	public void Quit()
	{
		EngineHost.Quit();
	}

	/// <summary>Runs the action with the console captured; an exception from the game becomes one line.</summary>
	static string Capture(Action action)
	{
		// The console is restored in finally, so later output reaches the screen even after an
		// exception.
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} catch (Exception e) {
			// Calls made through reflection wrap the game's exception, so its inner exception is
			// reported instead.
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			// Only the top stack frame is kept. A missing stack trace gives an empty location.
			string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
			output.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + " " + at);
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
