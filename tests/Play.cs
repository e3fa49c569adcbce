using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's levels in a save folder and plays commands through its terminal, as a player would.
/// </summary>
public static class Play
{
	static StringWriter s_printed;

	/// <summary>
	/// Boots level 0 in the save folder (a new one when null), with the SDK's settings lines when given.
	/// </summary>
	public static string Start(string save = null, params string[] settings)
	{
		if(save == null) {
			save = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
			Directory.CreateDirectory(save);
		}
		if(settings.Length > 0) {
			File.WriteAllLines(Path.Combine(save, "settings.txt"), settings);
		}
		s_printed = new StringWriter();
		System.Console.SetOut(s_printed);
		Terminal.Boot(save);
		// The game's plain singletons outlive a level 0 load within one process; a new run starts without them.
		foreach(string name in new string[] { "Configuration", "MenuHandler", "Market.IAPListener", "AlbeTix.IxviRo.IxviRo" }) {
			typeof(Game).Assembly.GetType(name).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		UnityEngine.Random.seed = 1;
		return save;
	}

	/// <summary>
	/// Runs the commands; returns the screen after the last one.
	/// </summary>
	public static string Run(params string[] commands)
	{
		string screen = Terminal.Screen();
		foreach(string command in commands) {
			screen = Terminal.Execute(command);
		}
		return screen;
	}

	/// <summary>
	/// What the game printed (logs, opened addresses, the SDK's requests) since Start.
	/// </summary>
	public static string Printed
	{
		get { return s_printed.ToString(); }
	}

	/// <summary>
	/// Boots, marks the tutorial done and plays the mode from the menus: Menu Main, the mode, Play.
	/// </summary>
	public static string Mode(string mode)
	{
		Start();
		Run("wait 6");
		Configuration.GetInstance().TutorialComplete = true;
		return Run("tap Play", "tap " + mode, "tap Play", "wait 0.2");
	}
}
