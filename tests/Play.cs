using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static, one scene at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host's scenes in a folder of their own, feeds them typed commands and reads back what
/// they show.
/// </summary>
static class Play {

	// Loads the scene with its save and settings in folder, a fresh one when none is given
	public static string Start (string scene, string folder = null) {
		folder = folder ?? Directory.CreateTempSubdirectory("cave").FullName;
		// A test that steps the resolution leaves it changed
		Screen.SetResolution(1280, 720, false);
		Host.Start(folder, scene);
		return folder;
	}

	public static void Run (params string[] lines) {
		foreach (string line in lines) Host.Run(line);
	}

	public static void Wait (float seconds) {
		Host.Run("wait " + seconds.ToString(CultureInfo.InvariantCulture));
	}

	// One frame of 1/30 s
	public static void Frame () {
		Host.Run("wait 0.034");
	}

	public static T Get<T> (string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	public static Transform Find (string name) {
		return GameObject.Find(name).transform;
	}

	public static PlayerStats Player { get { return Get<PlayerStats>("Player"); } }

	public static MasterController Master { get { return Get<MasterController>("Master"); } }

	// A private field where no public member tells the result
	public static T Field<T> (object owner, string name) {
		return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
	}

	// The opacity of the named texture as the last frame drew it
	public static float Alpha (string texture) {
		string line = Engine.GuiLog.Find(drawn => drawn.StartsWith("texture " + texture + " "));
		return float.Parse(line.Substring(line.LastIndexOf(' ') + 1), CultureInfo.InvariantCulture);
	}

	public static bool Drawn (string start) {
		return Engine.GuiLog.Exists(drawn => drawn.StartsWith(start));
	}

	public static void Near (Vector3 expected, Vector3 actual, float tolerance = 0.01f) {
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + ", was " + actual);
	}
}
