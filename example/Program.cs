// The console host: plays Unity's part for the game. It loads scene 1, then reads one command a line from
// standard input (see README.md); after each it runs one frame and prints what the player sees.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register ();
Application.LoadLevel (1);
int scene = 0;
// Runs the pending load of scene 1 and prints the menu before the first command.
Frame ();
string line;
while (!Player.quit && (line = Console.ReadLine ()) != null) {
	// Text after '#' is ignored; a line with nothing else left takes no frame.
	string[] word = line.Split ('#')[0].Split (' ', StringSplitOptions.RemoveEmptyEntries);
	if (word.Length == 0)
		continue;
	Console.WriteLine ("> " + string.Join (" ", word));
	// Numbers are read with the invariant culture, so "0.5" parses anywhere; a word that fails to
	// parse gives 0.
	float[] number = word.Skip (1).Select (w => float.TryParse (w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0).ToArray ();
	switch (word[0]) {
	case "wait":
		Player.Run (number[0]);
		break;
	case "click":
		// A fourth word is passed as an int, e.g. "click UIManager modeSelected 2".
		GameObject.Find (word[1]).SendMessage (word[2], word.Length > 3 ? (object)(int)number[2] : null);
		break;
	case "key":
		Input.keys.Add (Enum.Parse<KeyCode> (word[1]));
		break;
	case "swipe":
		Touch (number[0], number[1], TouchPhase.Began);
		for (int i = 0; i < number[4]; i++) {
			Player.Frame ();
			Touch (number[2], number[3], TouchPhase.Moved);
		}
		break;
	case "enter":
	case "exit":
		GameObject.Find (word[1]).SendMessage (word[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", GameObject.Find ("Body").GetComponent<Collider> ());
		break;
	default:
		Console.WriteLine ("unknown command");
		continue;
	}
	Frame ();
}

void Touch (float x, float y, TouchPhase phase) {
	Input.touches = new[] { new Touch { position = new Vector2 (x, y), phase = phase } };
}

void Frame () {
	Player.Frame ();
	if (Application.loadedLevel != scene)
		Console.WriteLine ("scene " + (scene = Application.loadedLevel));
	foreach (Text text in GameObject.FindObjectsOfType<Text> ())
		Console.WriteLine (Path (text.transform) + ": " + text.text);
	foreach (string label in GUI.labels)
		Console.WriteLine ("gui: " + label);
}

string Path (Transform t) {
	return t.parent == null ? t.name : Path (t.parent) + "/" + t.name;
}
