// Jobs 1-7 and 18: the menu scene, from the start.
using System;
using System.Collections.Generic;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void FirstLaunchSeedsThePrefsGivesTheGiftAndFadesIn() {
		Play.Launch();
		Assert.Equal(1, PlayerPrefs.GetInt("lv"));
		// After a first launch, Energy is 67 plus the 7 of the day-1 gift.
		Assert.Equal(67 + 7, PlayerPrefs.GetInt("Energy"));
		Assert.Equal(6, PlayerPrefs.GetInt("ExpTutorial"));
		// LastDayPlayed is stored as whole days since DateTime.MinValue. The streak test shifts
		// this same count to move the last play back.
		Assert.Equal((DateTime.Today - DateTime.MinValue).Days, PlayerPrefs.GetInt("LastDayPlayed"));
		Assert.True(Play.Active("p1"));
		Assert.False(Play.Active("p2"));
		Assert.Equal("DAILY GIFT - DAY 1: +7 ENERGY!", Play.Text("dailyGiftLabel"));
		// The black screen starts opaque and has faded to transparent within 2 s.
		UIPanel black = GameObject.Find("BlackScreen").GetComponent<UIPanel>();
		Assert.Equal(1f, black.alpha);
		Play.Do("click playMenuButton", "wait 2");
		Assert.Equal(0f, black.alpha);
		// On a first launch both minimal and extreme show only their locked buttons.
		Assert.True(Play.Active("lockedMinimalButton"));
		Assert.False(Play.Active("minimalModeButton"));
		Assert.True(Play.Active("lockedExtremeButton"));
		Assert.False(Play.Active("extremeModeButton"));
	}

	[Theory]
	[InlineData(1, 3, "DAY 4: +28")]  // a streak goes on
	[InlineData(1, 7, "MAX: +35")]    // capped after day 5
	[InlineData(4, 3, "DAY 1: +7")]   // a gap starts it again
	public void TheDailyGiftFollowsTheStreak(int daysAgo, int streak, string gift) {
		Play.Launch();
		// Being one day back continues the streak, while four days back breaks it. Rows: streak 3
		// continues to day 4 for +28, and streak 7 is capped at +35.
		PlayerPrefs.SetInt("LastDayPlayed", (DateTime.Today - DateTime.MinValue).Days - daysAgo);
		PlayerPrefs.SetInt("ConsecutiveDaysPlayed", streak);
		int energy = PlayerPrefs.GetInt("Energy");
		Play.Relaunch();
		Assert.Contains(gift, Play.Text("dailyGiftLabel"));
		// The expected gain is parsed from the text after '+'. For example, "DAY 4: +28" gives 28.
		Assert.Equal(energy + int.Parse(gift.Substring(gift.IndexOf('+') + 1)), PlayerPrefs.GetInt("Energy"));
	}

	[Fact]
	public void ASecondLaunchTheSameDayGivesNoGift() {
		Play.Launch();
		int energy = PlayerPrefs.GetInt("Energy");
		// A relaunch keeps today's LastDayPlayed, so neither the gift panel nor any energy comes.
		Play.Relaunch();
		Assert.False(Play.Active("dailyGiftObject"));
		Assert.Equal(energy, PlayerPrefs.GetInt("Energy"));
	}

	[Fact]
	public void ALockedModeShowsItsHintForThreeSeconds() {
		Play.Menu();
		Play.Do("click playMenuButton", "click lockedMinimalButton");
		UILabel hint = Play.Ui("playMenu/lockedMinimalButton/l2").GetComponent<UILabel>();
		// The hint is fully visible at once and still at 2.9 s. By 4.4 s it has faded to 0.
		Assert.Equal(1f, hint.color.a);
		Play.Do("wait 2.9");
		Assert.Equal(1f, hint.color.a);
		Play.Do("wait 1.5");
		Assert.Equal(0f, hint.color.a);
		Play.Do("click hyperModeButton", "wait 0.5");
		// Choosing hyper stores mode 1 within the half-second wait.
		Assert.Equal(1, PlayerPrefs.GetInt("mode"));
	}

	[Fact]
	public void AModeFadesOutToTheGameScene() {
		Play.Menu();
		// Extreme is unlocked and Tutorial is set, then the game relaunches so the menu reads
		// both.
		PlayerPrefs.SetInt("unlockExtreme", 7);
		PlayerPrefs.SetInt("Tutorial", 7);
		Play.Relaunch();
		Play.Do("click playMenuButton", "click extremeModeButton", "wait 1");
		// One second after choosing, the menu is still fading out. By 2 s GameScene has loaded
		// with mode 2.
		Assert.Equal("StartScene", Application.loadedLevelName);
		Play.Do("wait 1");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("mode"));
		Assert.Equal("EXTREME MODE", Play.Ui("resultScreen/gameModeLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void MenusOpenAndCloseAndLinksOpenTheirAddresses() {
		Play.Menu();
		Play.Do("click optionsMenuButton");
		Assert.True(Play.Active("optionsMenu"));
		// Each link is checked by the OpenURL entry that Play.Do returns for the click.
		Assert.Contains("OpenURL: http://composer.example/", Play.Do("click getMusicButton"));
		Play.Do("click backFromOptionsMenuButton", "click playMenuButton");
		Assert.False(Play.Active("optionsMenu"));
		Assert.True(Play.Active("playMenu"));
		Play.Do("click backFromPlayMenuButton");
		Assert.False(Play.Active("playMenu"));
		Assert.Contains("OpenURL: http://play.google.com/store/search", Play.Do("click otherGamesButton"));
		Assert.Contains("OpenURL: " + ResultScreenScript.APP_STORE_URL, Play.Do("click getOnAppStoreButton"));
	}

	[Fact]
	public void TheUnpaidStoreFailsThePurchaseAndTheRestore() {
		Play.Menu();
		Play.Do("click proMenuButton");
		Assert.Equal("$1.99", Play.Text("proPriceObject"));
		// Without PaysForTests the store fails the purchase. The label clears after about 2 s.
		Play.Do("click buyProUnlockButtonObject");
		Assert.Equal("PURCHASE FAILED", Play.Text("connectToItunesLabel"));
		Play.Do("wait 2.1");
		Assert.False(Play.Active("connectToItunesLabel"));
		// Restore fails in the same way, so Pro stays 0 and the Pro menu button remains.
		Play.Do("click buyProReturnButtonObject", "click optionsMenuButton", "click restorePurchaseButton", "wait 0.5");
		Assert.Equal("RESTORE FAILED", Play.Text("connectToItunesLabel"));
		Play.Do("wait 2");
		Assert.False(Play.Active("connectToItunesLabel"));
		Assert.Equal(0, PlayerPrefs.GetInt("Pro"));
		Assert.True(Play.Active("proMenuButton"));
	}

	[Fact]
	public void APayingStoreUnlocksPro() {
		Play.Menu();
		SoomlaStore.PaysForTests = true;
		Play.Do("click proMenuButton", "click buyProUnlockButtonObject");
		// With a paying store the purchase sets Pro to 7. The Pro menu button is hidden once the
		// label clears.
		Assert.Equal("PURCHASE SUCCESFUL", Play.Text("connectToItunesLabel"));
		Assert.Equal(7, PlayerPrefs.GetInt("Pro"));
		Play.Do("wait 2.1");
		Assert.False(Play.Active("proMenuButton"));
		// Pro is cleared by hand, so that only the restore can set it back to 7.
		PlayerPrefs.SetInt("Pro", 0);
		Play.Do("click optionsMenuButton", "click restorePurchaseButton", "wait 2.1");
		Assert.Equal(7, PlayerPrefs.GetInt("Pro"));
	}

	[Fact]
	public void APurchaseReportedWithNoMenuOpenStillUnlocksPro() {
		Play.Run("hyper");
		// The purchase event is fired directly during a run, with no store menu open, and Pro is
		// still set.
		StoreEvents.OnMarketPurchase(Soomla.Store.MyStore.CustomStore.PRO, "", new Dictionary<string, string>());
		Assert.Equal(7, PlayerPrefs.GetInt("Pro"));
	}

	[Fact]
	public void SignInLetsTheLeaderboardOpen() {
		Play.Launch();
		// Sign-in is not done at launch. Within 0.6 s it has set google to 7, and the leaderboard
		// button then opens the leaderboard once.
		Assert.Equal(0, PlayerPrefs.GetInt("google"));
		Play.Do("wait 0.6");
		Assert.Equal(7, PlayerPrefs.GetInt("google"));
		int shown = PlayGamesPlatform.leaderboardShown;
		Play.Do("click leaderboardButton");
		Assert.Equal(shown + 1, PlayGamesPlatform.leaderboardShown);
	}

	[Fact]
	public void SixteenTapsOpenTheDebugPanel() {
		Play.Menu();
		// Fifteen taps leave the panel closed, and the sixteenth opens it.
		for (int i = 0; i < 15; i++) Play.Do("click secretDebugButton");
		Assert.False(Play.Active("debugPanel"));
		Play.Do("click secretDebugButton");
		Assert.True(Play.Active("debugPanel"));
		Play.Do("gui skip tutorial", "gui DEBUG");
		Assert.Equal(7, PlayerPrefs.GetInt("Tutorial"));
		Assert.Equal(7, PlayerPrefs.GetInt("DEBUGMODE_GM"));
		// Reset sets Energy to 77 and Tutorial back to 0.
		Play.Do("gui reset");
		Assert.Equal(77, PlayerPrefs.GetInt("Energy"));
		Assert.Equal(0, PlayerPrefs.GetInt("Tutorial"));
		// The extreme command unlocks extreme. After the 2 s wait the play menu shows its live
		// button and not the locked one.
		Play.Do("gui extreme", "wait 2", "click playMenuButton");
		Assert.Equal(7, PlayerPrefs.GetInt("unlockExtreme"));
		Assert.True(Play.Active("extremeModeButton"));
		Assert.False(Play.Active("lockedExtremeButton"));
	}

	[Fact]
	public void TheMenuDressingMoves() {
		Play.Launch();
		Color title = GameObject.Find("title").GetComponent<SpriteRenderer>().color;
		Vector3 text = GameObject.Find("titleText").transform.localPosition;
		Quaternion cube = GameObject.Find("rotatingCube").transform.rotation;
		Vector3 sphere = GameObject.Find("sphere1").transform.position;
		Renderer background = GameObject.Find("background").GetComponent<Renderer>();
		Vector2 offset = background.material.GetTextureOffset("_MainTex");
		// The button text is sampled every 0.1 s for 3 s. More than one distinct text means it
		// flickered.
		HashSet<string> flicker = new HashSet<string>();
		for (int i = 0; i < 30; i++) {
			Play.Do("wait 0.1");
			flicker.Add(Play.Text("otherGamesButton"));
		}
		// Each element captured before the 3 s of waiting must have changed by the end.
		Assert.NotEqual(title, GameObject.Find("title").GetComponent<SpriteRenderer>().color);
		Assert.NotEqual(text, GameObject.Find("titleText").transform.localPosition);
		Assert.NotEqual(cube, GameObject.Find("rotatingCube").transform.rotation);
		Assert.NotEqual(sphere, GameObject.Find("sphere1").transform.position);
		Assert.NotEqual(offset, background.material.GetTextureOffset("_MainTex"));
		Assert.True(flicker.Count > 1);
		Assert.NotEqual(0f, GameObject.Find("line").GetComponent<LineRenderer>().startWidth);
		Assert.Equal("UI", GameObject.Find("particles0").GetComponent<Renderer>().sortingLayerName);
	}
}
