// The start's commands: each line a player's action (tap, swipe, hold, key) or a look at the game.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Commands {
	public const float FRAME = 1f / 60f;

	// Runs one command line; what it prints goes to Console.Out and is returned as well.
	public static string Execute(string line) {
		StringWriter w = new StringWriter();
		w.NewLine = "\n";
		line = line.Trim();
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp);
		string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		switch (cmd) {
			case "": break;
			case "click": Click(arg, w); break;
			case "gui": GUI.Press(arg); Engine.Frame(FRAME); break;
			case "swipe": Swipe(arg, w); break;
			case "power": Power(arg, w); break;
			case "key": Input.SetKeyDown(arg); Engine.Frame(FRAME); break;
			case "wait":
				float seconds;
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Wait(seconds);
				else w.WriteLine("wait SECONDS");
				break;
			case "show": Show(w); break;
			default: w.WriteLine("unknown command: " + line); break;
		}
		string output = w.ToString();
		Console.Out.Write(output);
		return output;
	}

	static void Wait(float seconds) {
		int frames = Mathf.RoundToInt(seconds * 60f);
		for (int i = 0; i < frames; i++) Engine.Frame(FRAME);
	}

	// A tap as NGUI's camera gives it: the OnClick message to the active object of that name.
	static void Click(string name, TextWriter w) {
		GameObject go = GameObject.Find(name);
		if (go == null) { w.WriteLine("no active object " + name); return; }
		UICamera.Notify(go, "OnClick", null);
		Engine.Frame(FRAME);
	}

	static Vector2 Centre() { return new Vector2(Screen.width / 2f, Screen.height / 2f); }

	// One frame with the finger in that phase at that point.
	public static void Finger(TouchPhase phase, Vector2 at) {
		Input.SetTouches(new Touch { position = at, phase = phase, fingerId = 0 });
		Engine.Frame(FRAME);
	}

	// A flick of 200 pixels from the screen's centre; screen y grows upward.
	static void Swipe(string dir, TextWriter w) {
		Vector2 d;
		switch (dir) {
			case "up": d = new Vector2(0, 200); break;
			case "down": d = new Vector2(0, -200); break;
			case "left": d = new Vector2(-200, 0); break;
			case "right": d = new Vector2(200, 0); break;
			default: w.WriteLine("swipe up|down|left|right"); return;
		}
		Vector2 c = Centre();
		Finger(TouchPhase.Began, c);
		Finger(TouchPhase.Moved, c + d);
		Finger(TouchPhase.Ended, c + d);
		Input.SetTouches();
	}

	// Holds at the centre until the powers menu has opened to full size (3 s at most), then
	// releases on the chosen power, found as InputManager's hit test finds it, or at the centre,
	// which no power covers.
	static void Power(string which, TextWriter w) {
		if (which != "0" && which != "1" && which != "2" && which != "none") { w.WriteLine("power 0|1|2|none"); return; }
		GameObject root = GameObject.Find("UI Root");
		Transform menu = root == null ? null : root.transform.FindChild("powersMenu");
		if (menu == null) { w.WriteLine("no powers menu"); return; }
		Vector2 c = Centre();
		Finger(TouchPhase.Began, c);
		for (int i = 0; i < 180 && !(menu.gameObject.activeSelf && menu.localScale.x >= 1f); i++) Finger(TouchPhase.Stationary, c);
		if (!menu.gameObject.activeSelf) w.WriteLine("the powers menu did not open");
		Vector2 at = c;
		if (which != "none") {
			Transform button = menu.FindChild(which);
			Camera cam = UICamera.mainCamera;
			Vector3 p = cam.WorldToScreenPoint(button.position);
			Vector3[] corners = button.GetComponent<UISprite>().worldCorners;
			float size = cam.WorldToScreenPoint(corners[1]).y - cam.WorldToScreenPoint(corners[0]).y;
			at = new Vector2(p.x + size / 2f, p.y - size / 2f);
		}
		Finger(TouchPhase.Ended, at);
		Input.SetTouches();
	}

	static string Number(object v) { return Convert.ToString(v, CultureInfo.InvariantCulture); }

	// The scene, the labels a player sees (not the empty ones, nor those under a panel faded to 0; a
	// label not fully opaque says its alpha), the player's place in the maze and the prefs.
	static void Show(TextWriter w) {
		w.WriteLine("scene " + Application.loadedLevelName);
		foreach (GameObject go in Engine.Objects.ToArray()) {
			if (!go || !go.activeInHierarchy) continue;
			UILabel l = go.GetComponent<UILabel>();
			if (!l || !l.enabled) continue;
			float a = l.color.a;
			for (Transform t = go.transform; t != null; t = t.parent) {
				UIPanel p = t.GetComponent<UIPanel>();
				if (p) a *= p.alpha;
			}
			string text = (l.text ?? "").TrimEnd().Replace("\n", "\\n");
			if (a <= 0.001f || text == "") continue;
			w.WriteLine(go.name + ": " + text + (a < 0.999f ? " (alpha " + a.ToString("0.##", CultureInfo.InvariantCulture) + ")" : ""));
		}
		GameObject mmObject = GameObject.Find("MazeManager");
		GameObject player = mmObject == null ? null : mmObject.GetComponent<MazeManager>().player;
		if (player) {
			// Section k spans z in (-30k-27, -30k+3]; its rows are 6 apart from z = -30k, its
			// columns 6 apart from x = 0.
			Vector3 pos = player.transform.position;
			int k = Mathf.FloorToInt((3f - pos.z) / 30f);
			int y = Mathf.Clamp(Mathf.RoundToInt((-30f * k - pos.z) / 6f), 0, 4);
			int x = Mathf.RoundToInt(pos.x / 6f);
			w.WriteLine("player section " + k);
			w.WriteLine("player cell " + x + "," + y);
			string arrows = "";
			foreach (string d in new[] { "North", "East", "South", "West" }) {
				Transform arrow = player.transform.FindChild("Arrow" + d);
				if (arrow != null && arrow.gameObject.activeSelf) arrows += " " + d;
			}
			w.WriteLine("player arrows" + (arrows == "" ? " none" : arrows));
		}
		foreach (var e in PlayerPrefs.Entries) w.WriteLine(e.Key + "=" + Number(e.Value));
	}
}
