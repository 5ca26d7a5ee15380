// Jobs 8-14, 17 and 19: runs of the three modes, from the start.
using System;
using UnityEngine;
using Xunit;

public class RunTests {
	static Transform View() { return GameObject.Find("MainCamera").transform.GetChild(0); }

	[Fact]
	public void AHyperRunCountsDownMovesChainsSectionsAndAdvancesStages() {
		Play.Menu();
		PlayerPrefs.SetInt("Tutorial", 7);
		Play.Do("click playMenuButton", "click hyperModeButton", "wait 1.6");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal("GET READY\n", Play.Text("countDown"));
		Play.Do("wait 1.5");
		Assert.Equal("3", Play.Text("countDown"));
		Play.Do("wait 3");
		Assert.Equal("", Play.Text("countDown"));
		Assert.StartsWith("00:0", Play.Text("playTime"));
		Assert.True(Walk.Through(0));
		Assert.True(Walk.Through(1));
		Assert.True(Walk.Player().z < -59.9f);
		Assert.True(Walk.Laid(3) != null);
		Play.Do("wait " + (10.2f - Play.Gm().getPlayTime()));
		Assert.Equal(2, Play.Gm().getStage());
		Assert.True(Play.Active("nextStage"));
		Assert.Equal(1, MusicManager.instance.currentPlayingLoop);
		Assert.True(Play.Active("tunnelParticles"));
		Play.Do("wait 10");
		Assert.Equal(48f, View().localEulerAngles.x, 1);
	}
}
