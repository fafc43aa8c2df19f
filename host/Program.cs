using System;

/// <summary>
/// The start: does the engine's part for one game. Options: --data DIR (the save folder, default
/// save/), --leaks (the DetectLeaks overlay). Reads commands from standard input, one a line.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string data = "save";
		bool leaks = false;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--data" && i + 1 < args.Length)
				data = args[++i];
			else if (args[i] == "--leaks")
				leaks = true;
			else {
				Console.Error.WriteLine("usage: host [--data DIR] [--leaks] < commands");
				return 2;
			}
		}
		var session = new Session(data, leaks);
		Console.Write(session.Boot());
		Console.Write(session.Summary());
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			Console.Write(session.Do(line));
			Console.Write(session.Summary());
		}
		session.Quit();
		return 0;
	}
}
