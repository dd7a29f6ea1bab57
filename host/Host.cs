using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs the game from typed commands, one a line, in frames of 1/30 s. Everything it prints goes
/// through Engine.Print, so tests can catch it.
/// </summary>
public static class Host {

	public const float frameTime = 1 / 30f;

	static bool saidQuit;

	// Registers the scenes and loads the named one; dataPath is where SaveGame.sav and Settings.cfg go
	public static void Start (string dataPath, string scene) {
		Application.dataPath = dataPath;
		// The save path is kept from the first use, so a new start points it at its own folder
		SaveLoad.currentFilePath = Application.dataPath + "/SaveGame.sav";
		Engine.Reset();
		Engine.Quitting = false;
		saidQuit = false;
		Engine.RegisterScene("Menu", Scenes.Menu);
		Engine.RegisterScene("Game", Scenes.Game);
		Engine.RegisterScene("Finish", Scenes.Finish);
		Engine.LoadLevel(scene);
	}

	public static void Run (string line) {
		line = line.Trim();
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || Engine.Quitting) return;
		// Button, axis and object names may hold spaces ("Mouse X")
		string rest = line.Substring(words[0].Length).Trim();
		int frames = 0;
		try {
			switch (words[0]) {
			case "wait":
				frames = (int)Math.Round(Number(words[1]) * 30, MidpointRounding.AwayFromZero);
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				break;
			case "hold":
			case "release":
				Engine.SetButton(rest, words[0] == "hold");
				break;
			case "axis":
				Engine.SetAxis(rest.Substring(0, rest.LastIndexOf(' ')).Trim(), Number(words[words.Length - 1]));
				break;
			case "click":
				Engine.Click(Number(words[1]), Number(words[2]));
				break;
			case "show":
				foreach (string drawn in Engine.GuiLog) Engine.Print(drawn);
				break;
			case "find":
				Find(rest);
				break;
			default:
				Engine.Print("unknown command: " + line);
				break;
			}
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
			Engine.Print("bad command: " + line);
		}
		// A quit during the wait ends it
		for (int i = 0; i < frames && !Engine.Quitting; i++) {
			Engine.Step(frameTime);
		}
		SayQuit();
	}

	// Quits as closing the window does: OnApplicationQuit goes out first
	public static void Quit () {
		if (!Engine.Quitting) Application.Quit();
		SayQuit();
	}

	static void SayQuit () {
		if (Engine.Quitting && !saidQuit) {
			saidQuit = true;
			Engine.Print("quit");
		}
	}

	static float Number (string text) {
		return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	//	F I N D
	/// <summary>
	/// Prints the object's place and the instance fields of each of its behaviours, private ones
	/// too, as the inspector's debug view shows them.
	/// </summary>
	static void Find (string name) {
		GameObject found = GameObject.Find(name);
		if (found == null) {
			Engine.Print(name + " not found");
			return;
		}
		Engine.Print(found.name + " position " + Show(found.transform.position) + " rotation " + Show(found.transform.eulerAngles));
		foreach (MonoBehaviour behaviour in found.GetComponentsInChildren<MonoBehaviour>()) {
			// Only the object's own behaviours
			if (behaviour.gameObject != found) continue;
			Type type = behaviour.GetType();
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				// Compiler-made fields are not the script's own
				if (!field.Name.StartsWith("<")) {
					Engine.Print(type.Name + "." + field.Name + " = " + Show(field.GetValue(behaviour)));
				}
			}
		}
	}

	static string Show (object value) {
		if (value == null) return "null";
		// A destroyed object compares equal to null
		if (value is UnityEngine.Object) {
			UnityEngine.Object unityObject = (UnityEngine.Object)value;
			return unityObject == null ? "null" : unityObject.name;
		}
		if (value is Vector3) {
			Vector3 v = (Vector3)value;
			return "(" + Show(v.x) + ", " + Show(v.y) + ", " + Show(v.z) + ")";
		}
		if (value is Quaternion) return Show(((Quaternion)value).eulerAngles);
		// Rounded, with no minus on a zero
		if (value is float) return ((float)value).ToString("0.###;-0.###;0", CultureInfo.InvariantCulture);
		if (value is string) return (string)value;
		if (value is IEnumerable) {
			List<string> items = new List<string>();
			foreach (object item in (IEnumerable)value) items.Add(Show(item));
			return "[" + string.Join(", ", items) + "]";
		}
		if (value is IFormattable) return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
		return value.ToString();
	}
}
