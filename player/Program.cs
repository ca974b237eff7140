// The start: does Unity's part on the stand-in engine. It builds level 0, then runs frames on the
// commands read from standard input, one a line.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Arguments are read in pairs. --prefs PATH sets PlayerPrefs.path, and --scene test picks the
	/// test scene while any other value keeps the menu; a flag given last with no value is ignored.
	/// Commands then run until Engine.quitting is set or input ends.
	/// </summary>
	public static void Main (string[] args)
	{
		bool testScene = false;
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args [i] == "--prefs") {
				PlayerPrefs.path = args [i + 1];
			} else if (args [i] == "--scene") {
				testScene = args [i + 1] == "test";
			}
		}
		Levels.register (testScene);
		Engine.loadLevel (0);
		string line;
		while (!Engine.quitting && (line = Console.ReadLine ()) != null) {
			try {
				run (line);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				Console.WriteLine ("Bad command: " + line);
			}
		}
	}

	/// <summary>
	/// Runs one command: frames N, press X Y, drag X Y, release X Y, key NAME, toggle OBJECT,
	/// send OBJECT METHOD or show OBJECT.
	/// </summary>
	public static void run (string line)
	{
		string[] words = line.Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words [0].StartsWith ("#")) {
			return;
		}
		// These are the words after the command, rejoined with single spaces, so runs of spaces
		// inside a name collapse to one.
		string rest = string.Join (" ", words, 1, words.Length - 1);
		switch (words [0]) {
		case "frames":
			// A count of zero or less runs no frame.
			for (int i = int.Parse (rest); i > 0; i--) {
				Engine.frame ();
			}
			break;
		case "press":
		case "drag":
		case "release":
			Input.mousePosition = new Vector3 (float.Parse (words [1]), float.Parse (words [2]));
			// press and release also set the button, while drag only moves the pointer; each runs
			// exactly one frame.
			if (words [0] != "drag") {
				Input.setButton (words [0] == "press");
			}
			Engine.frame ();
			break;
		case "key":
			Input.holdKey ((KeyCode)Enum.Parse (typeof(KeyCode), rest));
			Engine.frame ();
			break;
		case "toggle":
			GameObject toggleObject = find (rest);
			if (toggleObject != null) {
				Toggle toggle = toggleObject.GetComponent<Toggle> ();
				toggle.isOn = !toggle.isOn;
				Console.WriteLine (rest + ": " + (toggle.isOn ? "on" : "off"));
			}
			break;
		case "send":
			// The object name is every word between the command and the last word, which names the
			// message. With only "send", the count is −1, so Join throws and the line is reported
			// as a bad command.
			GameObject target = find (string.Join (" ", words, 1, words.Length - 2));
			if (target != null) {
				target.SendMessage (words [words.Length - 1]);
			}
			break;
		case "show":
			GameObject shown = find (rest);
			if (shown != null) {
				Console.WriteLine (rest + ": " + (shown.activeSelf ? "active" : "inactive") + " at " + shown.transform.position);
				showTexts (shown.transform);
			}
			break;
		default:
			Console.WriteLine ("Unknown command: " + line);
			break;
		}
	}

	private static void showTexts (Transform transform)
	{
		Text text = transform.GetComponent<Text> ();
		TextMesh textMesh = transform.GetComponent<TextMesh> ();
		if (text != null) {
			Console.WriteLine ("  " + transform.name + ": " + text.text);
		}
		if (textMesh != null) {
			Console.WriteLine ("  " + transform.name + ": " + textMesh.text);
		}
		// Walks the whole hierarchy depth first, printing each Text and TextMesh with the same
		// two-space indent.
		foreach (Transform child in transform) {
			showTexts (child);
		}
	}

	private static GameObject find (string name)
	{
		// Includes inactive objects and returns the first match in scene order.
		GameObject found = Engine.find (name, true);
		if (found == null) {
			Console.WriteLine ("No object named " + name);
		}
		return found;
	}
}
