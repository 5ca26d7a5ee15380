// Jobs 8-14, 17 and 19: runs of the three modes, from the start.
using System;
using UnityEngine;
using Xunit;

public class RunTests {
	/// <summary>
	/// The tests read tilt, sway and roll from the camera's first child.
	/// </summary>
	static Transform View() { return GameObject.Find("MainCamera").transform.GetChild(0); }

	[Fact]
	public void AHyperRunCountsDownMovesChainsSectionsAndAdvancesStages() {
		Play.Menu();
		PlayerPrefs.SetInt("Tutorial", 7);
		// After 1.6 s of fade GameScene has loaded. GET READY shows first, "3" 1.5 s later, and
		// the countdown is empty 3 s after that.
		Play.Do("click playMenuButton", "click hyperModeButton", "wait 1.6");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal("GET READY\n", Play.Text("countDown"));
		Play.Do("wait 1.5");
		Assert.Equal("3", Play.Text("countDown"));
		Play.Do("wait 3");
		Assert.Equal("", Play.Text("countDown"));
		Assert.StartsWith("00:0", Play.Text("playTime"));
		// Walking past z −61 has laid section 3 ahead of the player.
		Assert.True(Walk.Until(() => Walk.Player().z < -61f));
		Assert.True(Walk.Laid(3) != null);
		// The wait runs up to 10.2 s of play time, just past stage 2 at 10 s. Stage 2 brings music
		// loop 1 and the tunnel particles.
		Play.Do("wait " + (10.2f - Play.Gm().getPlayTime()));
		Assert.Equal(2, Play.Gm().getStage());
		Assert.True(Play.Active("nextStage"));
		Assert.Equal(1, MusicManager.instance.currentPlayingLoop);
		Assert.True(Play.Active("tunnelParticles"));
		Play.Do("wait 10");
		// Ten seconds into stage 2 the view has tilted to 48° on x.
		Assert.Equal(48f, View().localEulerAngles.x, 1);
	}

	static AudioSource[] Music() { return GameObject.Find("MusicManager").GetComponents<AudioSource>(); }

	static bool Waits(string name, float seconds) {
		// This polls every 0.1 s for up to the given seconds and returns whether the object is
		// active.
		for (int i = 0; i < seconds * 10 && !Play.Active(name); i++) Play.Do("wait 0.1");
		return Play.Active(name);
	}

	// Walks the right way until the run has lasted that long, then stands until the camera's
	// trigger catches the player.
	static void SurviveThenDie(float seconds) {
		Assert.True(Walk.Until(() => Play.Gm().getPlayTime() >= seconds));
		// Up to 60 s is allowed for the last-chance menu. A run below its mode's stage limit gets
		// the results instead, within 5 s.
		Assert.True(Waits("lastChanceMenu", 60) || Waits("resultSubMenu", 5));
	}

	[Fact]
	public void AMinimalRunLooksDownHasLongerStagesAndCyclesColours() {
		GameManagerScript gm = Play.Run("minimal", debug: true);
		// Minimal looks straight down from the start.
		Assert.Equal(new Vector3(90, 0, 0), View().localEulerAngles);
		Play.Do("wait 13");
		// At 13 s minimal is still at stage 1, since its stage 2 starts at 16 s. It reaches stage
		// 3 by 32.2 s.
		Assert.Equal(1, gm.getStage());
		Play.Do("wait " + (32.2f - gm.getPlayTime()));
		Assert.Equal(3, gm.getStage());
		Material maze = GameObject.Find("SpawnManager").GetComponent<SpawnManager>().mazeMaterial;
		Color before = maze.color;
		Play.Do("wait 1");
		Assert.NotEqual(before, maze.color);
		// Until stage 6 the ambient light differs from this colour. It returns to it just after
		// stage 6 at 80.2 s.
		Assert.NotEqual(new Color(0.05f, 0.05f, 0.05f), RenderSettings.ambientLight);
		Play.Do("wait " + (80.2f - gm.getPlayTime()));
		Assert.Equal(6, gm.getStage());
		Play.Do("wait 0.1");
		Assert.Equal(new Color(0.05f, 0.05f, 0.05f), RenderSettings.ambientLight);
	}

	[Fact]
	public void AnExtremeRunHasMissilesBulletTimeShieldSwayAndRolls() {
		GameManagerScript gm = Play.Run("extreme", debug: true);
		int energy = gm.getEnergy();
		Play.Do("wait 8");
		// Energy falls within 8 s with no pickups or hits, so missiles strike on their own in
		// extreme.
		Assert.True(gm.getEnergy() < energy);
		Play.Do("power 2");
		// Power 2 lowers the listener volume to 0.6 for about 5 s, then restores it to 1.
		Assert.Equal(0.6f, AudioListener.volume);
		Play.Do("wait 5.1");
		Assert.Equal(1f, AudioListener.volume);
		Play.Do("power 1");
		Assert.True(Play.Maze().player.transform.FindChild("Shield").gameObject.activeSelf);
		Play.Do("wait " + (40.3f - gm.getPlayTime()));
		// Stage 6 begins by 40.3 s. The view is still tilted to 48° but now sways in roll.
		Assert.Equal(6, gm.getStage());
		float roll = View().localEulerAngles.z;
		Play.Do("wait 1");
		Assert.NotEqual(roll, View().localEulerAngles.z);
		Assert.Equal(48f, View().localEulerAngles.x, 1);
		Play.Do("wait " + (55.2f - gm.getPlayTime()));
		Assert.Equal(8, gm.getStage());
		roll = View().localEulerAngles.z;
		Play.Do("wait 1");
		// Repeat and the min take the shortest turn across the wrap. For example, from 350° to 40°
		// is 50.
		float turned = Mathf.Repeat(View().localEulerAngles.z - roll, 360f);
		Assert.Equal(50f, Mathf.Min(turned, 360f - turned), 1);
	}

	[Fact]
	public void PowersSlowTheGameAndEachDoesItsWork() {
		GameManagerScript gm = Play.Run("hyper");
		Vector2 c = new Vector2(540, 960);
		Commands.Finger(TouchPhase.Began, c);
		// Twenty still frames hold for a third of a second, enough to open the powers menu and
		// slow time below 0.2.
		for (int i = 0; i < 20; i++) Commands.Finger(TouchPhase.Stationary, c);
		Assert.True(Play.Active("powersMenu"));
		Assert.True(Time.timeScale < 0.2f);
		Commands.Finger(TouchPhase.Ended, c);
		// Releasing closes the menu and puts the time scale back to 1.
		Input.SetTouches();
		Assert.False(Play.Active("powersMenu"));
		Assert.Equal(1f, Time.timeScale);
		int energy = gm.getEnergy();

		Play.Do("power 1");
		Assert.Equal(energy - 3, gm.getEnergy());
		Assert.True(GameObject.Find("rParticles").GetComponent<ParticleSystem>().enableEmission);
		Play.Do("power 0", "wait 1.5");
		// Powers cost 3, 7 and 15. Running totals of 10 and 25 show each price was charged.
		Assert.Equal(energy - 10, gm.getEnergy());
		// Exploding turns off every renderer in section 0.
		foreach (Renderer r in Walk.Laid(0).GetComponentsInChildren<Renderer>()) Assert.False(r.enabled);
		Play.Do("power 2");
		Assert.Equal(energy - 25, gm.getEnergy());
		// Auto mode moves the player onto section 1's start cell.
		Assert.Equal(Walk.Laid(1).getStartCell().realWorldPosition, Walk.Player());

		// With 2 energy the explode power, costing 7, is refused. It shows red particles that are
		// gone by 1.1 s.
		gm.setEnergy(2);
		Play.Do("power 0");
		Assert.Equal(2, gm.getEnergy());
		Assert.True(Play.Active("redParticles"));
		Play.Do("wait 1.1");
		Assert.False(Play.Active("redParticles"));
	}

	[Fact]
	public void PauseStopsTheClockAndQuitGoesToTheMenu() {
		Play.Run("hyper");
		Play.Do("click pauseButton");
		Assert.True(Play.Active("PauseScreen"));
		string clock = Play.Text("playTime");
		Play.Do("wait 1");
		// While paused the clock text does not change. It moves again within 0.5 s of resuming.
		Assert.Equal(clock, Play.Text("playTime"));
		Play.Do("click resumeButton", "wait 0.5");
		Assert.NotEqual(clock, Play.Text("playTime"));
		Play.Do("click pauseButton", "click quitButton", "wait 1.5");
		// Quitting fades out for more than 1.5 s before StartScene loads by 2.5 s.
		Assert.Equal("GameScene", Application.loadedLevelName);
		Play.Do("wait 1");
		Assert.Equal("StartScene", Application.loadedLevelName);
	}

	[Fact]
	public void ALastChanceMovesTheCameraBackAndPlayGoesOnOnce() {
		GameManagerScript gm = Play.Run("hyper");
		SurviveThenDie(33);
		Assert.True(Play.Active("lastChanceMenu"));
		int price = (int)(0.5f * gm.getPlayTime());
		Assert.Equal("CONTINUE FOR " + price + " ENERGY?", Play.Text("continueLabel"));
		// Music() holds the menu source at 0 and the stage loops from 2. So the current loop is
		// source 2 + currentPlayingLoop, which is slowed while the offer is up.
		AudioSource loop = Music()[2 + MusicManager.instance.currentPlayingLoop];
		Assert.True(loop.pitch < 1f);
		int energy = gm.getEnergy();
		Play.Do("click lastChanceButton");
		Assert.True(Waits("deathTrigger(Clone)", 3));
		// After paying, a new death trigger spawns and the camera sits about 20 units behind the
		// player in z.
		Assert.InRange(GameObject.Find("MainCamera").transform.position.z - Walk.Player().z, -20.5f, -19.5f);
		Play.Do("wait 2");
		Assert.Equal(energy - price, PlayerPrefs.GetInt("Energy"));
		// Two seconds later the price has come out of the stored Energy, the loop's pitch is back
		// to 1, and play time runs again.
		Assert.Equal(1f, loop.pitch, 3);
		float time = gm.getPlayTime();
		Play.Do("wait 1");
		Assert.True(gm.getPlayTime() > time);
		// The next death shows the results and never a second offer.
		Assert.True(Waits("resultSubMenu", 30));
		Assert.False(Play.Active("lastChanceMenu"));
	}

	[Fact]
	public void ALastChanceRefusedOrLetRunOutShowsTheResults() {
		Play.Run("hyper");
		SurviveThenDie(33);
		// Not answering for 10.5 s lets the offer run out, and the results show in full.
		Play.Do("wait 10.5");
		Assert.False(Play.Active("lastChanceMenu"));
		Assert.Equal(1f, GameObject.Find("resultScreen").GetComponent<UIPanel>().alpha);
		// A non-Pro run over 59 s counts toward the experience tutorial, which a retry would open.
		PlayerPrefs.SetInt("ExpTutorial", 0);
		Play.Do("wait 2", "click retryButton", "wait 4.5");
		SurviveThenDie(33);
		// The second time the offer is refused outright, which also shows the results.
		Play.Do("click returnFromLastChanceMenuButton");
		Assert.Equal(1f, GameObject.Find("resultScreen").GetComponent<UIPanel>().alpha);
	}

	[Fact]
	public void TheMusicFadesLoopsPerStageAndSlowsInThePowersMenu() {
		Play.Launch();
		AudioSource menu = Music()[0];
		// The menu music starts silent and has faded up to 1 by 2 s. It stops once a mode is
		// chosen.
		Assert.Equal(0f, menu.volume);
		Play.Do("wait 2");
		Assert.True(menu.isPlaying);
		Assert.Equal(1f, menu.volume, 2);
		PlayerPrefs.SetInt("Tutorial", 7);
		Play.Do("click playMenuButton", "click hyperModeButton", "wait 1");
		Assert.False(menu.isPlaying);
		Play.Do("wait 5");
		GameManagerScript gm = Play.Gm();
		AudioSource[] music = Music();
		// Loop 0 is source 2. At stage 2, by 10.1 s, source 3 takes over.
		Assert.True(music[2].isPlaying);
		Assert.True(Walk.Until(() => gm.getPlayTime() >= 10.1f));
		Assert.False(music[2].isPlaying);
		Assert.True(music[3].isPlaying);
		Commands.Finger(TouchPhase.Began, new Vector2(540, 960));
		for (int i = 0; i < 20; i++) Commands.Finger(TouchPhase.Stationary, new Vector2(540, 960));
		// Holding the finger down opens the powers menu and lowers the loop's pitch. "power none"
		// then closes the menu again.
		Assert.True(music[3].pitch < 1f);
		Play.Do("power none");
	}

	[Fact]
	public void DebugModeGivesEnergyKeysAndCameraButtons() {
		Play.Menu();
		for (int i = 0; i < 16; i++) Play.Do("click secretDebugButton");
		Play.Do("gui skip tutorial", "gui DEBUG", "click playMenuButton", "click hyperModeButton", "wait 5");
		GameManagerScript gm = Play.Gm();
		// A debug run starts with 174 energy and keeps the debug panel. The p and o keys open and
		// close the powers menu.
		Assert.Equal(174, gm.getEnergy());
		Assert.True(Play.Active("debugPanel"));
		Play.Do("key p", "wait 0.2");
		Assert.True(Play.Active("powersMenu"));
		Play.Do("key o");
		Assert.False(Play.Active("powersMenu"));
		Play.Do("click debugNext");
		Assert.Equal(2, gm.getStage());
		Play.Do("wait 12");
		Assert.Equal(48f, View().localEulerAngles.x, 1);
		Play.Do("click debugStartMovingCamera", "wait 1");
		// Starting the camera moves rolls the view, and stopping them puts its roll back to 0.
		Assert.NotEqual(0f, View().localEulerAngles.z);
		Play.Do("click debugStopMovingCamera");
		Assert.Equal(0f, View().localEulerAngles.z, 1);
		Play.Do("click debugReset");
		// Reset puts the camera at z −20 and the view at 90, 180, 0. Moving the camera to the
		// player brings the 48° tilt back within 12 s.
		Assert.Equal(-20f, GameObject.Find("MainCamera").transform.position.z, 0);
		Assert.Equal(new Vector3(90, 180, 0), View().localEulerAngles);
		Play.Do("click debugMoveCamToP", "wait 12");
		Assert.Equal(48f, View().localEulerAngles.x, 1);
	}
}
