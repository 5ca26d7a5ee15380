// The start: does the host's part for the game's scripts. It builds the scenes, runs the frames and
// turns commands read from standard input, one a line, into taps, swipes and key presses.
using System;
using UnityEngine;

public static class Program {
	// A fresh game as on a new launch: nothing left from an earlier start but the PlayerPrefs (kept,
	// as on a device); the three scenes registered and StartScene running.
	public static void Start() {
		Engine.Reset();
		// The stand-ins' records and state, as in a new process.
		Soomla.Store.SoomlaStore.ResetForTests();
		ChartboostSDK.Chartboost.requests.Clear();
		AndroidJavaObject.Log.Clear();
		GooglePlayGames.PlayGamesPlatform.reportedProgress.Clear();
		GooglePlayGames.PlayGamesPlatform.reportedScores.Clear();
		GooglePlayGames.PlayGamesPlatform.leaderboardShown = 0;
		AudioListener.volume = 1f;
		Scenes.NewAssets();
		Engine.RegisterLevel("StartScene", Scenes.StartScene);
		Engine.RegisterLevel("GameScene", Scenes.GameScene);
		Engine.RegisterLevel("ExpTutorialScene", Scenes.ExpTutorialScene);
		// A 1080 x 1920 phone whose density is unknown (0): InputManager then takes 1% of the
		// screen width as the least swipe.
		Screen.width = 1080;
		Screen.height = 1920;
		Screen.dpi = 0;
		Application.LoadLevel("StartScene");
		// The first frame loads the scene; in the second the scripts' Start methods run.
		Engine.Frame(Commands.FRAME);
		Engine.Frame(Commands.FRAME);
	}

	public static void Main() {
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) Commands.Execute(line);
	}
}
