using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the host's input side: runs one player command, lets a few frames pass and shows the screen.
/// </summary>
public static class Terminal
{
	const float Settle = 0.1f;

	public static void Boot(string saveFolder)
	{
		Host.Start(saveFolder, Levels.All);
	}

	public static string Execute(string command)
	{
		string[] words = command.Trim().Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) {
			return Screen();
		}
		string rest = command.Trim().Substring(words[0].Length).Trim();
		float[] numbers = Numbers(words);
		switch(words[0]) {
			case "tap":
				Button button = FindButton(rest);
				if(button == null) {
					return "no button: " + rest;
				}
				button.gameObject.SendMessage("OnMouseUpAsButton");
				break;
			case "touch":
				if(numbers == null || numbers.Length != 2) {
					return "usage: touch X Y";
				}
				Vector2 point = new Vector2(numbers[0], numbers[1]);
				Press(point, Vector2.zero, TouchPhase.Began);
				Press(point, Vector2.zero, TouchPhase.Ended);
				break;
			case "swipe":
				if(numbers == null || numbers.Length < 4 || numbers.Length > 7) {
					return "usage: swipe X0 Y0 [XM YM] X1 Y1 [SECONDS]";
				}
				int end = numbers.Length < 6 ? 2 : 4;
				Vector2 from = new Vector2(numbers[0], numbers[1]);
				Vector2 to = new Vector2(numbers[end], numbers[end + 1]);
				Vector2 middle = end == 4 ? new Vector2(numbers[2], numbers[3]) : (from + to) * 0.5f;
				Swipe(from, middle, to, numbers.Length == end + 3 ? numbers[end + 2] : 0.2f);
				break;
			case "back":
				Host.KeyUp(KeyCode.Escape);
				break;
			case "wait":
				if(numbers == null || numbers.Length != 1) {
					return "usage: wait SECONDS";
				}
				Host.Run(numbers[0]);
				break;
			case "quit":
				Application.Quit();
				return Screen();
			default:
				return "unknown command: " + words[0];
		}
		if(!Host.QuitRequested) {
			Host.Run(Settle);
		}
		return Screen();
	}

	/// <summary>
	/// The level's name, each visible text as "name: text", then the visible buttons.
	/// </summary>
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		screen.Append("[").Append(Application.loadedLevelName).Append("]\n");
		foreach(GUIText text in Object.FindObjectsOfType<GUIText>()) {
			if(text.gameObject.activeInHierarchy) {
				screen.Append(text.name).Append(": ").Append(text.text).Append("\n");
			}
		}
		foreach(TextMesh text in Object.FindObjectsOfType<TextMesh>()) {
			if(text.gameObject.activeInHierarchy) {
				screen.Append(text.name).Append(": ").Append(text.text).Append("\n");
			}
		}
		List<string> buttons = new List<string>();
		foreach(Button button in Object.FindObjectsOfType<Button>()) {
			if(button.gameObject.activeInHierarchy) {
				buttons.Add(button.name);
			}
		}
		screen.Append("buttons: ").Append(string.Join(", ", buttons.ToArray()));
		return screen.ToString();
	}

	// The active button of that name; when several, the last made.
	static Button FindButton(string name)
	{
		Button found = null;
		foreach(Button button in Object.FindObjectsOfType<Button>()) {
			if(button.name == name && button.gameObject.activeInHierarchy) {
				found = button;
			}
		}
		return found;
	}

	// The numbers after the command word, or null when one isn't a number.
	static float[] Numbers(string[] words)
	{
		float[] numbers = new float[words.Length - 1];
		for(int i = 1; i < words.Length; i++) {
			if(!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i - 1])) {
				return null;
			}
		}
		return numbers;
	}

	// Began at the start, a Moved sample each frame along the quadratic curve through the middle up to the end
	// (a straight line when the middle is halfway), then Ended there.
	static void Swipe(Vector2 from, Vector2 middle, Vector2 to, float seconds)
	{
		int frames = Mathf.Max(1, Mathf.CeilToInt(seconds / Host.FrameTime - 0.001f));
		Vector2 control = middle * 2f - (from + to) * 0.5f;
		Press(from, Vector2.zero, TouchPhase.Began);
		Vector2 previous = from;
		for(int i = 1; i <= frames; i++) {
			float t = (float)i / frames;
			Vector2 point = from * ((1 - t) * (1 - t)) + control * (2 * (1 - t) * t) + to * (t * t);
			Press(point, point - previous, TouchPhase.Moved);
			previous = point;
		}
		Press(to, Vector2.zero, TouchPhase.Ended);
	}

	// One frame with one finger down in that phase.
	static void Press(Vector2 position, Vector2 delta, TouchPhase phase)
	{
		Touch touch = new Touch();
		touch.fingerId = 0;
		touch.position = position;
		touch.deltaPosition = delta;
		touch.phase = phase;
		touch.tapCount = 1;
		Host.Touches(touch);
		Host.Frame();
	}
}
