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

static class Walk {
	static readonly string[] screenHyper = { "down", "left", "up", "right" };
	static readonly string[] screenMinimal = { "up", "right", "down", "left" };

	public static Vector3 Player() { return Play.Maze().player.transform.position; }

	// The section laid as maze number k.
	public static MyMaze Laid(int k) {
		foreach (GameObject go in Engine.Objects) {
			MyMaze m = go.GetComponent<MyMaze>();
			if (m && go.activeInHierarchy && m.mazeNumber == k) return m;
		}
		return null;
	}

	static int Dir(Vector3 from, Vector3 to) {
		Vector3 d = to - from;
		if (Mathf.Abs(d.z) > Mathf.Abs(d.x)) return d.z > 0 ? 0 : 2;
		return d.x > 0 ? 1 : 3;
	}

	static bool Between(Vector3 p, Vector3 a, Vector3 b) {
		return Mathf.Abs(Vector3.Distance(a, p) + Vector3.Distance(p, b) - Vector3.Distance(a, b)) < 0.01f;
	}

	// Follows the right way of section k from the player's cell into section k+1's start cell,
	// swiping each turn before the player reaches it; false if the player never got there.
	public static bool Through(int k, bool minimal = false) {
		MyMaze m = Laid(k);
		Vector3 p = Player();
		aCell from = null;
		foreach (aCell c in m.cellArray) if (Vector3.Distance(c.realWorldPosition, p) < 0.01f) from = c;
		var path = new System.Collections.Generic.List<Vector3>();
		foreach (aCell c in m.getRightWayCellStackFromPositionToEnd(from.X, from.Y)) path.Add(c.realWorldPosition);
		path.Add(path[path.Count - 1] + new Vector3(0, 0, -6));
		string[] screen = minimal ? screenMinimal : screenHyper;
		int issued = -1;
		for (int frame = 0; frame < 1200; frame++) {
			p = Player();
			if (Vector3.Distance(p, path[path.Count - 1]) < 0.01f) return true;
			for (int i = 0; i + 1 < path.Count; i++) {
				int turn = -1;
				if (Vector3.Distance(p, path[i]) < 0.01f) turn = i;
				else if (Between(p, path[i], path[i + 1]) && i + 2 < path.Count && issued < i + 1) turn = i + 1;
				if (turn >= 0) {
					issued = turn;
					Play.Do("swipe " + screen[Dir(path[turn], path[turn + 1])]);
					break;
				}
			}
			Play.Do("wait 0.0167");
		}
		System.IO.File.AppendAllText("/tmp/stuck.txt", "stuck at " + Player() + " path " + string.Join(" ", path) + " issued " + issued + "\n");
		return false;
	}
}
