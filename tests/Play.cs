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
		// The same mazes on every run of a test.
		UnityEngine.Random.seed = 1;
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
	// tutorial done and every mode unlocked; setUp runs before the scene starts (prefs, Screen.dpi).
	public static GameManagerScript Run(string mode, bool debug = false, Action setUp = null) {
		Menu();
		PlayerPrefs.SetInt("Tutorial", 7);
		PlayerPrefs.SetInt("unlockMinimal", 7);
		PlayerPrefs.SetInt("unlockExtreme", 7);
		Relaunch();
		if (debug) PlayerPrefs.SetInt("DEBUGMODE_GM", 7);
		if (setUp != null) setUp();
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
	// The swipe for each maze direction under the HYPER camera, which looks with yaw 180.
	static readonly string[] screen = { "down", "left", "up", "right" };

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

	static MyMaze Ready(int k) {
		MyMaze m = Laid(k);
		return m != null && m.getEndCell().walls[2] ? m : null;
	}

	// Follows the right way from the player's cell, section after section, swiping each turn before
	// the player reaches it, until done() holds; false if the player got stuck on the way.
	public static bool Until(Func<bool> done) {
		Vector3 p = Player();
		int k = 0;
		aCell from = null;
		// A player still on the way from an earlier walk goes on to the cell where it stops.
		for (int f = 0; f < 600 && from == null; f++) {
			if (f > 0) Play.Do("wait 0.0167");
			p = Player();
			k = Mathf.FloorToInt((3f - p.z) / 30f);
			foreach (aCell c in Laid(k).cellArray) if (Vector3.Distance(c.realWorldPosition, p) < 0.01f) from = c;
		}
		MyMaze m = Laid(k);
		var path = new System.Collections.Generic.List<Vector3>();
		foreach (aCell c in m.getRightWayCellStackFromPositionToEnd(from.X, from.Y)) path.Add(c.realWorldPosition);
		int i = 0, issued = -1;
		for (int frame = 0; frame < 36000; frame++) {
			if (done()) return true;
			for (MyMaze n; i + 3 >= path.Count && (n = Ready(k + 1)) != null; k++)
				foreach (aCell c in n.getRightWayCellStackFromStartToEnd()) path.Add(c.realWorldPosition);
			p = Player();
			while (i + 2 < path.Count && (Vector3.Distance(p, path[i + 1]) < 0.01f || Between(p, path[i + 1], path[i + 2]))) i++;
			if (Vector3.Distance(p, path[i]) < 0.01f && i + 1 < path.Count) Play.Do("swipe " + screen[Dir(path[i], path[i + 1])]);
			else if (issued < i + 1 && i + 2 < path.Count && Between(p, path[i], path[i + 1])) {
				issued = i + 1;
				Play.Do("swipe " + screen[Dir(path[i + 1], path[i + 2])]);
			} else Play.Do("wait 0.0167");
			if (Play.Active("lastChanceMenu")) return false;
		}
		return false;
	}

	// Walks the right way into section k+1.
	public static bool Through(int k) {
		return Until(() => Player().z <= -30f * (k + 1) + 0.01f);
	}
}
