using System;
using UnityEngine;

/// <summary>
/// The start: boots the game in a save folder and plays the commands read from standard input.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Terminal.Boot(args.Length > 0 ? args[0] : "save");
		Console.WriteLine(Terminal.Screen());
		string line;
		while(!Host.QuitRequested && (line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			Console.WriteLine(Terminal.Execute(line));
		}
		if(Host.QuitRequested) {
			Console.WriteLine("The game quit.");
		}
	}
}
