// Jobs 14-16: results, the tutorial and the experience tutorial, from the start.
using System;
using System.Linq;
using ChartboostSDK;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class FlowTests {
	// Frames until the condition holds; the seconds it took (20 s at most).
	static float Until(Func<bool> done) {
		// The counter is in simulated frames, and each wait lasts 0.0167 s. So 1200 frames cap the
		// loop at the 20 s bound, and 60 frames count as one second.
		int f = 0;
		// The condition is checked before each frame. A condition that already holds costs no
		// wait, and the method returns 0.
		while (!done() && f < 1200) { Play.Do("wait 0.0167"); f++; }
		// Asserting again after the loop turns a timeout into a failure here. Without it, the
		// caller would go on with a condition that never held.
		Assert.True(done());
		// Frames divided by 60 give seconds. For example, 180 frames return 3.0, which falls in
		// the 2.9–3.1 ranges that Continue and the tests check.
		return f / 60f;
	}

	/// <summary>
	/// The panel is looked up on every call, so it is the results screen of whichever GameScene is
	/// loaded at that moment.
	/// </summary>
	static ResultScreenScript Results() { return GameObject.Find("resultScreen").GetComponent<ResultScreenScript>(); }

	// A run of the mode, paused so that nothing but the results the test shows can end it.
	static ResultScreenScript Paused(string mode) {
		Play.Run(mode);
		// After pausing, the run cannot end by itself. Whatever the results show then comes only
		// from the showResult calls that the tests make.
		Play.Do("wait 0.5", "click pauseButton");
		return Results();
	}

	/// <summary>
	/// This counts the showInterstitial entries in Chartboost's request list, and the count builds
	/// up over the whole test. A total still at 1 after a second game over shows that the second
	/// one made no request.
	/// </summary>
	static int Interstitials() { return Chartboost.requests.Count(r => r.StartsWith("showInterstitial")); }

	// Taps the continue button of the tutorial screen shown now once it appears; timed (the screen
	// has just appeared), it must take 3 s.
	static void Continue(string screen, bool timed = true) {
		// The screen's clone must already be up, so the measured wait starts from a known screen
		// rather than from an earlier one.
		Assert.True(Play.Active(screen + "(Clone)"));
		float t = Until(() => Play.Active("continueButton"));
		// Untimed calls are for screens that may have appeared before the call, where the measured
		// wait would not start when they appeared.
		if (timed) Assert.InRange(t, 2.9f, 3.1f);
		Play.Do("click continueButton");
	}

	[Fact]
	public void TheTutorialTeachesMovingPowerUpsAndPowersThenReloadsAsARun() {
		Play.Menu();
		Play.Do("click playMenuButton", "click hyperModeButton");
		Until(() => Application.loadedLevelName == "GameScene");
		// The first tutorial screen appears about 2 s after GameScene loads.
		Assert.InRange(Until(() => Play.Active("tutorial0(Clone)")), 1.9f, 2.1f);
		// The countdown stays empty during the tutorial. The reloaded run later shows GET READY in
		// the same label.
		Assert.Equal("", Play.Text("countDown"));
		// The tutorial's goal marker stands on section 0's end cell, so walking through section 0
		// reaches it.
		Assert.Equal(Walk.Laid(0).getEndCell().realWorldPosition, GameObject.Find("tutorialEnd(Clone)").transform.position);
		Continue("tutorial0");
		Assert.Equal("REACH THE YELLOW OBJECT", Play.Text("tutorialTipsLabel"));
		// Reaching the end of section 0 removes the marker, as the next assert checks.
		Assert.True(Walk.Through(0));
		Assert.False(Play.Active("tutorialEnd(Clone)"));
		// tutorial1 shows up while the player is walking, so its wait cannot be timed from when it
		// appeared.
		Continue("tutorial1", false);
		Continue("tutorial2");
		Continue("tutorial3");
		Assert.Equal("USE THE RED POWER", Play.Text("tutorialTipsLabel"));
		Play.Do("power 0");
		// The label is read right after the power, so the charge must take effect at once and not
		// after a delay.
		Assert.Equal("992", Play.Text("energy"));
		// After the red power, tutorial4 takes 3 s to appear.
		Assert.InRange(Until(() => Play.Active("tutorial4(Clone)")), 2.9f, 3.1f);
		Continue("tutorial4");
		// The 0.1 s wait gives the reload time to happen. Afterwards Tutorial is 7, the scene is
		// GameScene again, and the countdown of a normal run is showing.
		Play.Do("wait 0.1");
		Assert.Equal(7, PlayerPrefs.GetInt("Tutorial"));
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal("GET READY\n", Play.Text("countDown"));
	}

	// Job 16: retry with ExpTutorial 7 goes to the experience tutorial.
	[Fact]
	public void RetryAtExpTutorialSevenShowsTheExperienceTutorial() {
		Play.Run("hyper");
		// The value is set after the run has started, so the retry reads it and the launch does
		// not.
		PlayerPrefs.SetInt("ExpTutorial", 7);
		Until(() => Play.Active("retryButton"));
		Play.Do("click retryButton", "wait 0.1");
		Assert.Equal("ExpTutorialScene", Application.loadedLevelName);
		// Entering the experience tutorial leaves ExpTutorial at 2, down from the 7 that sent the
		// player there.
		Assert.Equal(2, PlayerPrefs.GetInt("ExpTutorial"));
		Play.Do("click goProButton");
		Assert.True(Play.Active("buyProMenuObject"));
		// Leaving the Pro menu still open and pressing continue goes straight on to a run.
		Play.Do("click continueButton", "wait 0.1");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal("GET READY\n", Play.Text("countDown"));
	}

	// Job 14: an idle player dies; the results, their buttons, and an interstitial every other game over.
	[Fact]
	public void AGameOverShowsTheResultsAndTheirButtonsWork() {
		Play.Run("hyper");
		// No input is given, so the player stands still and dies. The game over is detected when
		// the results panel's alpha reaches 1.
		float died = Until(() => Results().GetComponent<UIPanel>().alpha == 1f);
		Assert.InRange(died, 7f, 10f);
		// Substring(6) drops the six characters of "TIME: ". This leaves the
		// minutes:seconds:hundredths text that formatTime produces.
		string time = Play.Text("time").Substring(6);
		// A pattern of 00:0d:dd means less than 10 seconds, which agrees with the 7–10 s range for
		// dying.
		Assert.Matches(@"^TIME: 00:0\d:\d\d$", Play.Text("time"));
		Assert.Equal("RECORD: " + time, Play.Text("oldRecord"));
		// This is the first game over, so the time is also the record. Both the old-record label
		// and the stored hyperRecord show it.
		Assert.True(Play.Active("newRecord"));
		Assert.Equal(time, GameManagerScript.formatTime(PlayerPrefs.GetFloat("hyperRecord")));
		Assert.Equal(1, Interstitials());
		// The retry button appears about 2 s after the panel is fully shown.
		Assert.InRange(Until(() => Play.Active("retryButton")), 1.9f, 2.1f);

		// The expected text is built from the time shown on screen, so the two share actions must
		// carry exactly this string.
		string share = "I survived " + time + " in Hyper Maze Arcade (Hyper Mode)! Can you do better? " + ResultScreenScript.APP_STORE_URL;
		Play.Do("click shareFbButton");
		// The first share is found in AndroidJavaObject's call log as a startActivity entry that
		// carries the text.
		Assert.Contains(AndroidJavaObject.Log, l => l.Contains("startActivity") && l.Contains(share));
		// The second share opens a URL whose text is the share string passed through
		// Uri.EscapeDataString. The OpenURL line is searched for in what Play.Do returns.
		Assert.Contains("OpenURL: https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(share), Play.Do("click shareTwButton"));

		int energy = PlayerPrefs.GetInt("Energy");
		Play.Do("click freeEnergyButton");
		// The gain is measured on the stored pref, and the label must report that exact amount.
		// For example, a gain of 12 reads "you got 12 energy!".
		int got = PlayerPrefs.GetInt("Energy") - energy;
		Assert.InRange(got, 10, 15);
		Assert.Equal("you got " + got + " energy!", Play.Text("freeEnergyLabel"));

		Play.Do("click goProButton");
		Assert.True(Play.Active("buyProMenuObject"));
		Play.Do("click buyProReturnButtonObject", "click retryButton");
		Assert.Equal("GET READY\n", Play.Text("countDown"));
		// A second game over in the same test leaves the interstitial count at 1. This is the
		// "every other game over" rule.
		Until(() => Play.Active("retryButton"));
		Assert.Equal(1, Interstitials());
		Play.Do("click returnToMenuButton");
		// Returning to the menu fades out for about 2 s before StartScene loads.
		Assert.InRange(Until(() => Application.loadedLevelName == "StartScene"), 1.9f, 2.3f);
	}

	// Rules of the results, shown as GameManagerScript shows them, on a paused run.
	[Theory]
	[InlineData("hyper", 60f, 7, 0, "MINIMAL MODE UNLOCKED!")]
	[InlineData("hyper", 120f, 7, 7, "EXTREME MODE UNLOCKED!")]
	[InlineData("hyper", 59.9f, 0, 0, "")]
	[InlineData("extreme", 130f, 0, 0, "")]
	public void HyperUnlocksTheModesAtSixtyAndOneHundredTwentySeconds(string mode, float time, int minimal, int extreme, string message) {
		ResultScreenScript rs = Paused(mode);
		// The prefs are cleared after pausing, so each row starts with both modes locked, whatever
		// earlier runs unlocked.
		PlayerPrefs.SetInt("unlockMinimal", 0);
		PlayerPrefs.SetInt("unlockExtreme", 0);
		// Rows: 60 s unlocks only minimal, and 120 s unlocks both modes. At 59.9 s nothing
		// unlocks, and an extreme run unlocks nothing even at 130 s.
		rs.showResult(time, 50);
		Assert.Equal(minimal, PlayerPrefs.GetInt("unlockMinimal"));
		Assert.Equal(extreme, PlayerPrefs.GetInt("unlockExtreme"));
		Assert.Equal(message, Play.Text("message"));
	}

	[Theory]
	[InlineData("hyper", 30f)]
	[InlineData("hyper", 50f)]
	[InlineData("minimal", 30f)]
	[InlineData("extreme", 50f)]
	public void ABeatenRecordIsKeptElseTheOldOneIsShown(string mode, float old) {
		ResultScreenScript rs = Paused(mode);
		// The old record is written after the paused run is set up. showResult then compares 40 s
		// against it.
		PlayerPrefs.SetFloat(mode + "Record", old);
		rs.showResult(40f, 50);
		// Against 30 s the record becomes 40. Against 50 s it stays 50, and in both cases the
		// label shows the kept value.
		float record = Math.Max(old, 40f);
		Assert.Equal(record, PlayerPrefs.GetFloat(mode + "Record"));
		Assert.Equal("RECORD: " + GameManagerScript.formatTime(record), Play.Text("oldRecord"));
		// The new-record mark shows only when 40 s strictly beats the old record.
		Assert.Equal(old < 40f, Play.Active("newRecord"));
	}

	[Theory]
	[InlineData(0, 60f, 1)]
	[InlineData(0, 59f, 0)]
	[InlineData(7, 60f, 0)]
	public void ANonProRunOverFiftyNineSecondsCountsTowardTheExpTutorial(int pro, float time, int more) {
		ResultScreenScript rs = Paused("hyper");
		PlayerPrefs.SetInt("Pro", pro);
		int before = PlayerPrefs.GetInt("ExpTutorial");
		// Rows: a non-Pro 60 s run adds 1 to ExpTutorial. A 59 s run adds nothing, and so does a
		// run with Pro at 7.
		rs.showResult(time, 50);
		Assert.Equal(before + more, PlayerPrefs.GetInt("ExpTutorial"));
		// The Pro unlock offer is shown on the results exactly when Pro is not 7.
		Assert.Equal(pro != 7, Play.Ui("resultScreen/resultSubMenu/unlockPro").gameObject.activeSelf);
	}

	[Fact]
	public void ProGainsExperienceAndLevelsUpAndATapSkipsTheCount() {
		ResultScreenScript rs = Paused("hyper");
		PlayerPrefs.SetInt("Pro", 7);
		PlayerPrefs.SetInt("lv", 1);
		PlayerPrefs.SetInt("exp", 30);
		// With Pro at 7 and level 1, a 90 s run earns 45 experience. SAVED still shows the 30 held
		// before the count.
		rs.showResult(90f, 50);
		Assert.Equal("EXP: 45", Play.Text("gainedPoints"));
		Assert.Equal("SAVED: 30", Play.Text("totalPoints"));
		// Tapping the background skips the counting animation. The 1.2 s wait lets the rest of the
		// screen finish.
		Play.Do("click resultScreenBg", "wait 1.2");
		// 30 saved plus 45 gained makes 75, which is stored.
		Assert.Equal(75, PlayerPrefs.GetInt("exp"));
		Assert.Equal("TOT: 75", Play.Text("totalPoints"));
		Assert.Equal(2, PlayerPrefs.GetInt("lv"));
		// The 75 points reach level 2. Energy ends at 70, the 50 passed to showResult plus the 20
		// the level-up label announces.
		Assert.Equal(70, PlayerPrefs.GetInt("Energy"));
		Assert.Equal("LV 2: +20 ENERGY", Play.Text("bonusPerLvUp"));
		Assert.True(Play.Active("retryButton"));
	}

	// Going Pro on the results starts their count again; a retry during it ends the count there.
	[Fact]
	public void ARetryDuringTheCountEndsIt() {
		ResultScreenScript rs = Paused("hyper");
		PlayerPrefs.SetInt("lv", 1);
		PlayerPrefs.SetInt("exp", 30);
		rs.showResult(50f, 50);
		SoomlaStore.PaysForTests = true;
		// A purchase made while the results are up restarts their count, so the label switches to
		// TOT. The 2.1 s wait comes first so the first count has finished.
		Play.Do("wait 2.1", "click goProButton", "click buyProUnlockButtonObject", "wait 3.5");
		Assert.Equal(7, PlayerPrefs.GetInt("Pro"));
		Assert.StartsWith("TOT: ", Play.Text("totalPoints"));
		Play.Do("click retryButton", "wait 3");
		// Three seconds after the retry, a new run is under way, so no results button is active.
		Assert.False(Play.Active("retryButton"));
		// Experience stays at 30, so the interrupted count saved none of the 50 s run's points.
		Assert.Equal(30, PlayerPrefs.GetInt("exp"));
	}

	[Theory]
	[InlineData(0, 1, "SAVED: 30")]
	[InlineData(7, 6, "SAVED: MAX")]
	public void OnlyProBelowLevelSixGainsExperience(int pro, int lv, string saved) {
		ResultScreenScript rs = Paused("hyper");
		PlayerPrefs.SetInt("Pro", pro);
		PlayerPrefs.SetInt("lv", lv);
		PlayerPrefs.SetInt("exp", 30);
		// Rows: a non-Pro player at level 1 gains nothing and sees SAVED: 30. Pro at level 6 sees
		// SAVED: MAX. In neither row do exp, lv or Energy change.
		rs.showResult(90f, 50);
		Play.Do("wait 2.1");
		Assert.Equal(saved, Play.Text("totalPoints"));
		Assert.True(Play.Active("retryButton"));
		Assert.False(Play.Active("lvUp"));
		Assert.Equal(30, PlayerPrefs.GetInt("exp"));
		Assert.Equal(lv, PlayerPrefs.GetInt("lv"));
		Assert.Equal(50, PlayerPrefs.GetInt("Energy"));
	}

	[Fact]
	public void AVideoRewardHoldsTheOfferBackForThreeResultsAndAnUnlockForItsOwn() {
		ResultScreenScript rs = Paused("hyper");
		// Each call shows results for t seconds and waits 0.4 s for the screen to settle. It then
		// reports whether free energy is offered.
		Func<float, bool> offered = t => { rs.showResult(t, 50); Play.Do("wait 0.4"); return Play.Active("freeEnergyButton"); };
		Assert.True(offered(10f));
		// Claiming the reward hides the offer on the next three results. The fourth result offers
		// it again.
		Play.Do("click freeEnergyButton");
		Assert.False(offered(10f));
		Assert.False(offered(10f));
		Assert.False(offered(10f));
		Assert.True(offered(10f));
		// With minimal locked, the 60 s result unlocks it. That screen then withholds the offer,
		// and the next result shows it again.
		PlayerPrefs.SetInt("unlockMinimal", 0);
		Assert.False(offered(60f));
		Assert.True(offered(10f));
	}

	[Fact]
	public void ASignedInPlayerGetsAchievementsAndARecordOnTheLeaderboard() {
		ResultScreenScript rs = Paused("hyper");
		// While google is 0, showResult reports no achievements or scores at all.
		PlayerPrefs.SetInt("google", 0);
		rs.showResult(121.5f, 50);
		Assert.Empty(PlayGamesPlatform.reportedProgress);
		Assert.Empty(PlayGamesPlatform.reportedScores);
		PlayerPrefs.SetInt("google", 7);
		// At 125.25 s every threshold from 120 s down to 30 s is passed. Each is reported at
		// 100.0, highest first, and its "<n>s" pref is set to 7.
		rs.showResult(125.25f, 50);
		string[] secs = { "120", "90", "60", "30" };
		Assert.Equal(secs.Select(n => ("YOUR_ACHIEVEMENT_ID_" + n + "S_HYPER", 100.0)), PlayGamesPlatform.reportedProgress);
		Assert.All(secs, n => Assert.Equal(7, PlayerPrefs.GetInt(n + "s")));
		// The leaderboard score is in milliseconds: 125.25 s becomes 125250.
		Assert.Equal(new[] { ("YOUR_LEADERBOARD_ID_HYPER", 125250L) }, PlayGamesPlatform.reportedScores);
		PlayGamesPlatform.reportedProgress.Clear();
		PlayGamesPlatform.reportedScores.Clear();
		// A 100 s result beats no record, and it passes only thresholds whose prefs are already
		// set. So nothing new is reported.
		rs.showResult(100f, 50);
		Assert.Empty(PlayGamesPlatform.reportedProgress);
		Assert.Empty(PlayGamesPlatform.reportedScores);
	}
}
