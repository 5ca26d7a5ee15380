// The rules the jobs rest on: maze generation, energy, stage timing, touch thresholds, time format.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests {
	/// <summary>
	/// Pooled enemies and power-ups are parked at this position. Objects found there are left out
	/// of the placement comparison.
	/// </summary>
	static readonly Vector3 pool = new Vector3(777, 777, 777);
	/// <summary>
	/// Direction index d steps by (dx[d], dy[d]): 0 is y−1, 1 is x+1, 2 is y+1, 3 is x−1. The
	/// opposite side is (d+2)%4, and walls[d] true marks an opening on side d.
	/// </summary>
	static readonly int[] dx = { 0, 1, 0, -1 }, dy = { -1, 0, 1, 0 };

	static void Frame() { Play.Do("wait 0.0167"); }

	/// <summary>
	/// Each debugNext click advances one stage, as getStage confirms in the energy tests.
	/// </summary>
	static void Next(int times) { for (int i = 0; i < times; i++) Play.Do("click debugNext"); }

	// A pooled enemy or power-up moved onto the player for a frame; the newest points label.
	static string Hit(string tag) {
		// The first frame lets the pool activate objects. The second lets the touch register, and
		// the newest pLabel holds the points it showed.
		Frame();
		Engine.Objects.First(g => g.tag == tag && g.activeInHierarchy).transform.position = Walk.Player();
		Frame();
		return Engine.Objects.Last(g => g.name == "pLabel").GetComponent<UILabel>().text;
	}

	// The game's death trigger (off in debug runs) on again, over the player.
	static void Die() {
		// Of the Death_Trigger objects, only the one parented to MainCamera is used.
		GameObject t = Engine.Objects.First(g => g.tag == "Death_Trigger" && g.transform.parent != null && g.transform.parent.name == "MainCamera");
		t.SetActive(true);
		t.transform.position = Walk.Player();
		Frame();
	}


	// ---------------------------------------------------------------- MyMaze generation

	static List<MyMaze> Sections() {
		// Unity's bool test on a component is false for a missing one, so the filter keeps only
		// the active MyMaze sections.
		return Engine.Objects.Select(g => g.GetComponent<MyMaze>()).Where(m => m && m.gameObject.activeInHierarchy).ToList();
	}

	// Every laid section, once all are generated: joins, path, and objects off the path.
	static void CheckLaid(ref int enemies, ref int pUps) {
		// The loop waits up to 120 frames, 2 s, until every active section's end cell opens south.
		// That opening marks its generation as finished.
		for (int i = 0; i < 120 && !Sections().All(m => m.getEndCell().walls[2]); i++) Frame();
		var onCells = new List<Vector3>();
		foreach (MyMaze m in Sections()) {
			int k = m.mazeNumber;
			Assert.True(m.getEndCell().walls[2]);
			// Only sections after the first open their start cell north, where they meet the
			// previous section.
			Assert.Equal(k > 0, m.getStartCell().walls[0]);
			MyMaze next = Walk.Laid(k + 1);
			// The end X of one section equals the start X of the next, so the two openings line
			// up.
			if (next) Assert.Equal(m.getEndCell().X, next.getStartCell().X);
			List<aCell> path = m.getRightWayCellStackFromStartToEnd();
			// A path of at most 26 cells means at most 25 steps.
			Assert.True(path.Count - 1 <= 25, "section " + k + " path " + (path.Count - 1));
			for (int i = 0; i + 1 < path.Count; i++) {
				aCell a = path[i], b = path[i + 1];
				// This finds the direction from a to b, or −1 when b is not a neighbour. A −1
				// fails the assert below.
				int d = Enumerable.Range(0, 4).FirstOrDefault(j => a.X + dx[j] == b.X && a.Y + dy[j] == b.Y, -1);
				// Each step needs both cells open on their shared side: a on d and b on the
				// opposite side.
				Assert.True(d >= 0 && a.walls[d] && b.walls[(d + 2) % 4], "section " + k + " step " + i);
			}
			foreach (aCell c in m.cellArray) {
				if (!c.hasEnemy && !c.hasPowerUp) continue;
				// Cells that hold an enemy or power-up are never on the right way or on the path
				// itself.
				Assert.False(c.isRightWay || path.Contains(c));
				onCells.Add(c.realWorldPosition);
				if (c.hasEnemy) enemies++; else pUps++;
			}
		}
		var objects = Engine.Objects.Where(g => (g.tag == "Enemy" || g.tag == "PowerUp") && g.activeInHierarchy && g.transform.position != pool)
			.Select(g => g.transform.position).ToList();
		// Cell positions and live object positions are sorted by z then x, so the comparison
		// ignores the order in which they were found.
		Assert.Equal(onCells.OrderBy(p => p.z).ThenBy(p => p.x), objects.OrderBy(p => p.z).ThenBy(p => p.x));
	}

	[Fact]
	public void SectionsJoinHaveShortOpenPathsAndKeepObjectsOffThem() {
		// The seed is set in the callback that runs after Launch's own seeding, so the maze
		// sequence is fixed.
		Play.Run("hyper", true, () => UnityEngine.Random.seed = 7);  // a fixed maze sequence (after Play.Launch's)
		int enemies = 0, pUps = 0;
		// Walking through each section lays more ahead, so the check repeats after every walk and
		// once more after the twentieth.
		for (int k = 0; k < 20; k++) {
			CheckLaid(ref enemies, ref pUps);
			Assert.True(Walk.Through(k));
		}
		CheckLaid(ref enemies, ref pUps);
		Assert.True(enemies > 0 && pUps > 0);
	}

	// ---------------------------------------------------------------- energy

	[Theory]
	[InlineData(1, 0, 2)]  // stage 1, level 1
	[InlineData(3, 4, 6)]  // stage 5, level 3: 4 + 2
	public void APowerUpGivesByStageAndLevel(int lv, int nexts, int gain) {
		GameManagerScript gm = Play.Run("hyper", true, () => PlayerPrefs.SetInt("lv", lv));
		Next(nexts);
		// The run starts at stage 1, so n clicks put it at stage n + 1.
		Assert.Equal(nexts + 1, gm.getStage());
		int before = gm.getEnergy();
		Assert.Equal("+ " + gain, Hit("PowerUp"));
		Assert.Equal(before + gain, gm.getEnergy());
	}

	[Fact]
	public void AnEnemyTakesByStageDownToZero() {
		GameManagerScript gm = Play.Run("hyper", debug: true);
		for (int stage = 1; stage <= 10; stage++) {
			Assert.Equal(stage, gm.getStage());
			// An enemy takes 1 energy in stages 1–4, 2 in stages 5–8 and 3 in stages 9–10.
			int before = gm.getEnergy(), loss = stage <= 4 ? 1 : stage <= 8 ? 2 : 3;
			Assert.Equal("-" + loss, Hit("Enemy"));
			Assert.Equal(before - loss, gm.getEnergy());
			if (stage < 10) Next(1);
		}
		gm.setEnergy(1);
		// At 1 energy a 3-point hit stops at 0 and does not go negative, on the label too.
		Assert.Equal("-3", Hit("Enemy"));
		Assert.Equal(0, gm.getEnergy());
		Assert.Equal("0", Play.Text("energy"));
	}

	[Theory]
	[InlineData(0, 7)]   // explode
	[InlineData(1, 3)]   // right path
	[InlineData(2, 15)]  // auto mode
	public void APowerCostsItsPriceOrTurnsTheIconRed(int power, int price) {
		GameManagerScript gm = Play.Run("hyper", debug: true);
		// One below the price, the power is refused and energy is unchanged. The icon shows red
		// particles, still there at 0.9 s and gone by 1.1 s.
		gm.setEnergy(price - 1);
		Play.Do("power " + power);
		Assert.Equal(price - 1, gm.getEnergy());
		Play.Do("wait 0.9");
		Assert.True(Play.Active("redParticles"));
		Play.Do("wait 0.2");
		Assert.False(Play.Active("redParticles"));
		gm.setEnergy(price);
		Play.Do("power " + power);
		// The exact price is spent down to 0, with no red particles.
		Assert.Equal(0, gm.getEnergy());
		Assert.False(Play.Active("redParticles"));
	}

	[Fact]
	public void TheLastChanceCostsHalfThePlayTimeFromTheRunsEnergyOncePerRun() {
		GameManagerScript gm = Play.Run("hyper", debug: true);
		Play.Do("power 1", "wait 22");
		int run = gm.getEnergy();
		// The run's energy is the stored Energy minus the 3 the power cost. So in-run spending is
		// not written to the pref.
		Assert.Equal(PlayerPrefs.GetInt("Energy") - 3, run);
		Next(2);
		Assert.True(gm.getStage() >= 4);
		Die();
		// The price is half the play time, cut to an integer. For example, 25.6 s gives 12. The
		// assert needs at least 20 s of play.
		int price = (int)(0.5f * gm.getPlayTime());
		Assert.True(price >= 10);
		Assert.Equal("CONTINUE FOR " + price + " ENERGY?", Play.Text("continueLabel"));
		Play.Do("click lastChanceButton");
		Assert.Equal(run - price, gm.getEnergy());
		// Paying takes the price from the run's energy and writes the result to the stored Energy.
		Assert.Equal(run - price, PlayerPrefs.GetInt("Energy"));
		Assert.False(Play.Active("lastChanceMenu"));
		Play.Do("wait 3");
		// A second death in the same run gets no offer and goes straight to the results.
		Die();
		Assert.False(Play.Active("lastChanceMenu"));
		Assert.StartsWith("TIME: ", Play.Text("time"));
	}

	[Theory]
	[InlineData("hyper", 3)]
	[InlineData("extreme", 2)]
	public void TheLastChanceIsOfferedOnlyPastTheModesStage(string mode, int limit) {
		GameManagerScript gm = Play.Run(mode, debug: true);
		// The run starts at stage 1, so limit − 1 clicks reach the limit stage itself. Dying there
		// brings no offer.
		Next(limit - 1);
		Assert.Equal(limit, gm.getStage());
		Die();
		Assert.False(Play.Active("lastChanceMenu"));
		// The retry starts a fresh run at stage 1. So limit clicks are needed to get one stage
		// past the limit, where the offer appears.
		Play.Do("wait 2.1", "click retryButton", "wait 4");
		Next(limit);
		Assert.Equal(limit + 1, gm.getStage());
		Die();
		Assert.True(Play.Active("lastChanceMenu"));
	}

	// ---------------------------------------------------------------- stage timing

	[Theory]
	[InlineData("hyper", 10f, 25.1f, 32.6f)]
	[InlineData("minimal", 16f)]
	public void StagesAdvanceOnTime(string mode, params float[] times) {
		GameManagerScript gm = Play.Run(mode, debug: true);
		for (int i = 0; i < times.Length; i++) {
			while (gm.getStage() < i + 2) Frame();
			// Rows: hyper reaches stage 2 at 10 s, stage 3 at 25.1 s and stage 4 at 32.6 s, while
			// minimal reaches stage 2 at 16 s. The 0.07 s margin allows about four frames.
			Assert.InRange(gm.getPlayTime(), times[i], times[i] + 0.07f);
		}
	}

	static float CameraSpeed() {
		float z = GameObject.Find("MainCamera").transform.position.z;
		Play.Do("wait 1");
		// The camera moves toward −z, so the drop in z over one second is its speed.
		return z - GameObject.Find("MainCamera").transform.position.z;
	}

	[Fact]
	public void HyperCameraSpeedsUpAtStage18() {
		GameManagerScript gm = Play.Run("hyper", debug: true);
		Next(16);
		// Sixteen clicks reach stage 17. The waits let the speed settle before each one-second
		// sample.
		Play.Do("wait 7");
		float at17 = CameraSpeed();
		Next(1);
		Play.Do("wait 3");
		float at18 = CameraSpeed();
		Assert.Equal(18, gm.getStage());
		Assert.InRange(at18 - at17, 0.3f, 0.5f);
	}

	// ---------------------------------------------------------------- touch thresholds

	// Short then long swipes from a stopped player toward maze direction d (HYPER looks reversed).
	static void Swipes(int d, float threshold) {
		// In hyper the view is reversed, so the finger moves in the opposite screen direction,
		// (d+2)%4.
		Vector3 way = new[] { Vector3.up, Vector3.right, Vector3.down, Vector3.left }[(d + 2) % 4];
		Vector2 c = new Vector2(540, 960);
		Vector3 p = Walk.Player();
		// A swipe half a pixel short of the threshold must leave the player in place. One half a
		// pixel past it must move the player.
		foreach (float len in new[] { threshold - 0.5f, threshold + 0.5f }) {
			Commands.Finger(TouchPhase.Began, c);
			Commands.Finger(TouchPhase.Moved, c + (Vector2)(way * len));
			Commands.Finger(TouchPhase.Ended, c + (Vector2)(way * len));
			// The touches are reset after each swipe, so the next Began starts fresh.
			Input.SetTouches();
			Play.Do("wait 0.1");
			Assert.Equal(len > threshold, Walk.Player() != p);
		}
	}

	/// <summary>
	/// Rows: with dpi 0 the threshold is 1% of the 1080 px width, which is 10.8. At 254 dpi it is
	/// 0.2 × 254 / 2.54, which is 20.
	/// </summary>
	[Theory]
	[InlineData(0f, 10.8f)]   // 1% of the 1080 px width
	[InlineData(254f, 20f)]   // 0.2 * dpi / 2.54
	public void ASwipeMovesOnlyPastTheThreshold(float dpi, float threshold) {
		Play.Run("hyper", false, () => Screen.dpi = dpi);
		aCell start = Walk.Laid(0).getStartCell();
		// Section 0's start cell is open on at least one side, and that side is used for the
		// sideways swipe.
		Assert.True(start.walls[1] || start.walls[3]);
		Swipes(start.walls[1] ? 1 : 3, threshold);  // sideways
		Play.Do("power 2");                          // auto mode: stopped on section 1's start
		Swipes(0, threshold);                        // back north across the join
	}

	[Fact]
	public void AHoldOverAFifthOfASecondOpensTheSlowedPowersMenu() {
		Play.Run("hyper");
		Vector2 c = new Vector2(540, 960);
		// At 60 frames a second, 0.2 s is 12 frames. So 11 frames stay below it and 13 go past it,
		// opening the menu and slowing time.
		foreach (int frames in new[] { 11, 13 }) {
			Commands.Finger(TouchPhase.Began, c);
			for (int i = 0; i < frames; i++) Commands.Finger(TouchPhase.Stationary, c);
			Assert.Equal(frames == 13, Play.Ui("powersMenu").gameObject.activeSelf);
			Assert.Equal(frames == 13, Time.timeScale < 1f);
			// Only the short hold is released. The long one is still held when the test ends.
			if (frames == 11) Commands.Finger(TouchPhase.Ended, c);
		}
	}

	// ---------------------------------------------------------------- time format

	[Fact]
	public void TimeIsMinutesSecondsHundredthsWithUnwrappedMinutes() {
		// 75.456 s gives 1 minute, 15 seconds and 45 hundredths, with the rest truncated. 6000 s
		// stays as 100 minutes and is not wrapped.
		Assert.Equal("01:15:45", GameManagerScript.formatTime(75.456f));
		Assert.Equal("100:00:00", GameManagerScript.formatTime(6000f));
	}
}
