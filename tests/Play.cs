// Drives the game as a player does, through the start's scenes and commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	// A first launch: no prefs, StartScene running.
	public static void Launch() {
		PlayerPrefs.DeleteAll();
		Program.Start();
	}

	// Runs commands, one a line, and returns all that was printed meanwhile (OpenURL included).
	public static string Do(params string[] commands) {
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try {
			foreach (string c in commands) Commands.Execute(c);
		} finally {
			Console.SetOut(old);
		}
		return w.ToString();
	}

	// The menu after its fade-in, ready for taps.
	public static void Menu() {
		Launch();
		Do("wait 2");
	}

	// The menu again, as on a later launch the same day: the prefs set meanwhile are kept.
	public static void Relaunch() {
		Program.Start();
		Do("wait 2");
	}

	// A run of the mode ("hyper", "minimal", "extreme") from the menu, past its countdown, with the
	// tutorial done and every mode unlocked.
	public static GameManagerScript Run(string mode, bool debug = false) {
		Menu();
		PlayerPrefs.SetInt("Tutorial", 7);
		PlayerPrefs.SetInt("unlockMinimal", 7);
		PlayerPrefs.SetInt("unlockExtreme", 7);
		Relaunch();
		if (debug) PlayerPrefs.SetInt("DEBUGMODE_GM", 7);
		Do("click playMenuButton", "click " + mode + "ModeButton", "wait 6");
		Assert.Equal("GameScene", Application.loadedLevelName);
		return Gm();
	}

	public static GameManagerScript Gm() { return GameObject.Find("GameManager").GetComponent<GameManagerScript>(); }
	public static MazeManager Maze() { return GameObject.Find("MazeManager").GetComponent<MazeManager>(); }

	public static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

	public static bool Active(string name) { return GameObject.Find(name) != null; }

	public static Transform Ui(string path) { return GameObject.Find("UI Root").transform.Find(path); }
}
