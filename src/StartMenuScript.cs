/*
 * Runs the title menu. On start it seeds a fresh save in PlayerPrefs when no level is stored,
 * wires the buttons through NGUI's UIEventListener, shows whether the minimal and extreme modes
 * are locked, and grants a daily energy gift based on days since the last launch. One second later
 * begin fades the music in and lifts the black screen. The mode buttons act only once the screen
 * is clear, store the chosen mode under "mode", and fade back to black before loading GameScene,
 * so blackScreen's alpha is the shared state that gates input.
 */
using UnityEngine;
using System.Collections;

public class StartMenuScript : CustomMenu
{
	/// <summary>
	/// Energy granted to a new save; the daily gift adds to this same "Energy" key.
	/// </summary>
	private const int START_GAME_ENERGY = 67;
	
	public GameObject proMenuButton;
	public GameObject otherGamesButton;
	public GameObject optionsMenuButton;
	public GameObject backFromOptionsMenuButton;
	public GameObject tutorialButton;
	public GameObject getMusicButton;
	public GameObject restorePurchaseButton;
	public GameObject optionsMenu;
	public GameObject playMenu;
	
	public GameObject playMenuButton;
	public GameObject backFromPlayMenuButton;
	public GameObject hyperModeButton;
	public GameObject minimalModeButton;
	public GameObject lockedMinimalButton;
	public GameObject lockedExtremeButton;
	public GameObject extremeModeButton;
	
	public GameObject p1;
	public GameObject p2;
	public GameObject p3;
	public GameObject p4;
	public GameObject p5;
	public GameObject p6;
	
	
	public AudioClip titleAudioClip;
	public AudioClip hyperAudioClip;
	public AudioClip minimalAudioClip;
	public AudioClip extremeAudioClip;
	
	public GameObject dailyGiftObject;
	/// <summary>
	/// Found among the gift object's children in Start before the object is hidden, because
	/// GetComponentInChildren skips inactive children by default and dailyBonus writes this label's
	/// text.
	/// </summary>
	private UILabel dailyGiftLabel;
	
	public Material mainMat;
	public Material playerMat;
	
	public GameObject getOnAppStoreButton;
	
	/// <summary>
	/// Full-screen fade panel; alpha 1 is black, 0 is clear, and the mode buttons only respond at
	/// exactly 0.
	/// </summary>
	private UIPanel blackScreen;
	/// <summary>
	/// Hint labels on the locked mode buttons; assigned only while that mode is locked, and kept
	/// transparent until the locked button is tapped.
	/// </summary>
	private UILabel unlockMinimalInstructions;
	private UILabel unlockExtremeInstructions;
	
	void Start()
	{		

		// A stored value of 7 marks the pro purchase as owned, so the button is hidden instead of
		// wired.
		if(PlayerPrefs.GetInt("Pro") == 7)
		{
			proMenuButton.SetActive(false);
		}
		else
		{
			UIEventListener.Get(proMenuButton).onClick += proMenuMethod;
		}		
		
		UIEventListener.Get(optionsMenuButton).onClick += optionsMenuMethod; 	
		UIEventListener.Get(tutorialButton).onClick += tutorialButtonMethod; 	
		UIEventListener.Get(getMusicButton).onClick += getMusicMethod;
		UIEventListener.Get(restorePurchaseButton).onClick += restorePurchaseMethod;	
		UIEventListener.Get(backFromOptionsMenuButton).onClick += backFromOptionsMenuMethod; 				
		UIEventListener.Get(getOnAppStoreButton).onClick += getOnAppStoreMethod;
		UIEventListener.Get(otherGamesButton).onClick += otherGamesMethod;	
		UIEventListener.Get(playMenuButton).onClick += playMenuMethod; 	
		UIEventListener.Get(backFromPlayMenuButton).onClick += backFromPlayMenuMethod; 			
		UIEventListener.Get(minimalModeButton).onClick += minimalModeMethod; 
		UIEventListener.Get(hyperModeButton).onClick += hyperModeMethod;	
		UIEventListener.Get(extremeModeButton).onClick += extremeModeMethod;			
		UIEventListener.Get(lockedExtremeButton).onClick += lockedExtremeModeMethod;
		UIEventListener.Get(lockedMinimalButton).onClick += lockedMinimalModeMethod;
		
		blackScreen = GameObject.Find("BlackScreen").GetComponent<UIPanel>();
		blackScreen.alpha = 1f;
		
		int level = PlayerPrefs.GetInt("lv");
		
		// No stored level means no save yet: every progress key is written with its starting
		// value, and the menu continues as level 1.
		if (level == 0 )
		{
			level = 1;
			PlayerPrefs.SetInt("lv", level); 
			PlayerPrefs.SetInt("exp", 0);
			
			PlayerPrefs.SetInt("unlockMinimal", 0);
			PlayerPrefs.SetInt("unlockExtreme", 0);
			
			PlayerPrefs.SetFloat("minimalRecord", 0);
			PlayerPrefs.SetFloat("hyperRecord", 0);
			PlayerPrefs.SetFloat("extremeRecord", 0);
					
			PlayerPrefs.SetInt("Energy", START_GAME_ENERGY);
			
			PlayerPrefs.SetInt("Tutorial", 0);
			PlayerPrefs.SetInt("ExpTutorial", 6);
			
			PlayerPrefs.SetInt("LastDayPlayed", 0);
			PlayerPrefs.SetInt("ConsecutiveDaysPlayed", 0);
			
			PlayerPrefs.SetInt("Pro", 0);
		}

		// Activates the marker object for levels 1 to 6; any other level leaves all six as they
		// are.
		switch(level)
		{
			case 1: p1.SetActive(true); break;
			case 2: p2.SetActive(true); break;
			case 3: p3.SetActive(true); break;
			case 4: p4.SetActive(true); break;
			case 5: p5.SetActive(true); break;
			case 6: p6.SetActive(true); break;
		}
		
		MusicManager.instance.menuInit();
		
		// Record Locks //
		if(PlayerPrefs.GetInt("unlockMinimal") != 7)
		{
			// Until the unlock key holds 7 the locked button stands in for the mode button, which
			// is why its click handler only shows a hint.
			lockedMinimalButton.SetActive(true);
			minimalModeButton.SetActive(false);
			
			unlockMinimalInstructions = lockedMinimalButton.transform.FindChild("l2").GetComponent<UILabel>();
			unlockMinimalInstructions.color = new Color(1f, 1f, 1f, 0f);			
		}
		
		if(PlayerPrefs.GetInt("unlockExtreme") != 7)
		{
			lockedExtremeButton.SetActive(true);
			extremeModeButton.SetActive(false);

			unlockExtremeInstructions = lockedExtremeButton.transform.FindChild("l2").GetComponent<UILabel>();
			unlockExtremeInstructions.color = new Color(1f,1f,1f,0f);			
		}
		
		// convertColor scales 0-255 channels to Unity's 0-1 range, e.g. (170,255,255) becomes
		// about (0.667, 1, 1).
		mainMat.color = convertColor(170,255,255);
		playerMat.color = convertColor(90,190,150);
		RenderSettings.ambientLight = convertColor(230,80,255);
		
		dailyGiftLabel = dailyGiftObject.GetComponentInChildren<UILabel>();
		dailyGiftObject.SetActive(false);
		
		// Days are counted from 1 January of year 1, so the difference holds across a new year.
		int today = (System.DateTime.Today - System.DateTime.MinValue).Days;
		
		// Zero means no launch recorded yet; seeding yesterday makes the first launch count as a
		// consecutive day, so the streak starts at 1 and day one's gift is given.
		if(PlayerPrefs.GetInt("LastDayPlayed") == 0)
		{
			PlayerPrefs.SetInt("LastDayPlayed", today - 1);
		}
		
		// A negative difference (the clock set back) resets the streak to 0 without a gift.
		int dayDifference = today - PlayerPrefs.GetInt("LastDayPlayed");
		bool receivedDailyBonus = false;
		
		if(dayDifference == 0) // play on same day
		{
			dailyGiftObject.SetActive(false);
		}
		else if(dayDifference == 1) // consecutive day played
		{
			// Example: a streak of 3 yesterday becomes 4 today, and dailyBonus gives 28 energy.
			PlayerPrefs.SetInt("ConsecutiveDaysPlayed",PlayerPrefs.GetInt("ConsecutiveDaysPlayed") + 1);	
			receivedDailyBonus = true;
		}
		else if(dayDifference > 1) // not on consecutive day played
		{
			// A gap of two or more days restarts the streak at 1 but still gives the day-one gift.
			PlayerPrefs.SetInt("ConsecutiveDaysPlayed", 1);
			receivedDailyBonus = true;
		}
		else if(dayDifference < 0)
		{
			PlayerPrefs.SetInt("ConsecutiveDaysPlayed", 0);
		}
		
		// Saved after the comparison so a second launch the same day finds a difference of 0.
		PlayerPrefs.SetInt("LastDayPlayed", today);
		
		if(receivedDailyBonus)
		{
			StartCoroutine("dailyBonus");	
		}
		
		// Delays the music and the fade by one second; the screen stays black meanwhile, so mode
		// clicks are ignored.
		Invoke("begin", 1f);
		
	}
	
	
	/// <summary>
	/// Adds 7 energy per streak day, capped at day 5, then scrolls the label left each frame until
	/// its local x passes -550 and hides the gift banner. Example: a streak of 8 is treated as 5,
	/// labelled MAX, and gives 35 energy.
	/// </summary>
	IEnumerator dailyBonus()
	{
		dailyGiftObject.SetActive(true);
		
		int day = PlayerPrefs.GetInt("ConsecutiveDaysPlayed");
		string dayString = "DAY " + day;
		
		if (day > 5 )
		{
			day = 5;
			dayString = "MAX";
		}
		
		int energy = 7 * day; 
		
		PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") + energy);
		dailyGiftLabel.text = "DAILY GIFT - " + dayString + ": +" + energy + " ENERGY!";
		
		// Moves a quarter unit per second along the label's own left, so how long the banner runs
		// depends on where the label starts.
		while(dailyGiftLabel.gameObject.transform.localPosition.x > -550)
		{
			dailyGiftLabel.gameObject.transform.Translate(Vector3.left * Time.deltaTime/4f);			
			yield return null;
		}
		dailyGiftObject.SetActive(false);
	}
	
	
	/// <summary>
	/// The title speech is offset half a second from the music fade; the screen fade starts at
	/// once.
	/// </summary>
	void begin()
	{		
		MusicManager.instance.fadeInMenuMusic();
		Invoke("playTitleSpeech", 0.5f);		
		StartCoroutine("fadeInScreen");
	}
	
	void playTitleSpeech()
	{
		audio.PlayOneShot(titleAudioClip);	
	}
	
	void hyperModeMethod(GameObject g)
	{
		// Exact 0 is reachable because fadeInScreen ends by setting it; once fadeOutScreen starts
		// raising alpha, further mode clicks are ignored.
		if(blackScreen.alpha == 0)
		{			
			// Mode codes: 0 minimal, 1 hyper, 2 extreme.
			PlayerPrefs.SetInt("mode",1);
			audio.PlayOneShot(hyperAudioClip);
			MusicManager.instance.fadeOutMenuMusic();
			StartCoroutine("fadeOutScreen");
		}
	}	
	
	void extremeModeMethod(GameObject g)
	{
		if(blackScreen.alpha == 0)
		{
			PlayerPrefs.SetInt("mode",2);
			audio.PlayOneShot(extremeAudioClip);
			MusicManager.instance.fadeOutMenuMusic();
			StartCoroutine("fadeOutScreen");
		}
	}	
	
	
	void minimalModeMethod(GameObject g)
	{
		if(blackScreen.alpha == 0)
		{			
			PlayerPrefs.SetInt("mode",0);
			audio.PlayOneShot(minimalAudioClip);
			MusicManager.instance.fadeOutMenuMusic();
			StartCoroutine("fadeOutScreen");
		}
	}
	
	
	
	void restorePurchaseMethod(GameObject g)
	{
		iTunesConnectorScript.getConnector.restorePurchase(this);
	}
	
	
	
	void proMenuMethod(GameObject g)
	{
		iTunesConnectorScript.getConnector.openProMenu(this);
	}	
	
	/// <summary>
	/// Only a successful result hides the pro button; a failed one leaves it as it was.
	/// </summary>
	public override void returnFromItunes (bool success)
	{
		if(success)
		{
			proMenuButton.SetActive(false);
		}
	}
	
	void optionsMenuMethod(GameObject g)
	{
		optionsMenu.SetActive(true);	
	}	
	
	void getOnAppStoreMethod(GameObject g)
	{		
		Application.OpenURL(ResultScreenScript.APP_STORE_URL);
	}	
	
	/// <summary>
	/// Resets "Tutorial" to 0, the value a new save gets, then fades out to GameScene; unlike the
	/// mode buttons it does not check blackScreen first.
	/// </summary>
	void tutorialButtonMethod(GameObject g)
	{
		PlayerPrefs.SetInt("Tutorial",0);
		MusicManager.instance.fadeOutMenuMusic();
		StartCoroutine("fadeOutScreen");
	}
	
	void getMusicMethod(GameObject g)
	{
		Application.OpenURL("http://composer.example/album/hyper-maze-arcade-ost");
	}	
	
	void otherGamesMethod(GameObject g)
	{
		Application.OpenURL("http://play.google.com/store/search?q=pub:Example%20Studio");
	}
	
	void backFromOptionsMenuMethod(GameObject g)
	{
		optionsMenu.SetActive(false);	
	}	
	
	/// <summary>
	/// Each tap stops a running fade and any pending one, shows the hint at full opacity and
	/// restarts the 3-second countdown, so repeated taps keep the hint visible.
	/// </summary>
	void lockedExtremeModeMethod(GameObject g)
	{
		StopCoroutine("fadeOutExtremeInstructionsCoroutine");
		CancelInvoke("fadeOutExtremeInstructions");
		
		unlockExtremeInstructions.color = new Color(1f,1f,1f,1f);
		Invoke("fadeOutExtremeInstructions", 3);
	}
	
	void fadeOutExtremeInstructions()
	{
		StartCoroutine("fadeOutExtremeInstructionsCoroutine");	
	}		
	
	/// <summary>
	/// Lowers alpha by 0.1 every 0.1 seconds, about one second in all; the final assignment clamps
	/// the small negative value left by float steps to 0.
	/// </summary>
	IEnumerator fadeOutExtremeInstructionsCoroutine()
	{
		float a = 1;
		
		unlockExtremeInstructions.color = new Color(1f, 1f, 1f, a);
		
		while(a > 0)
		{			
			a -= 0.1f;
			unlockExtremeInstructions.color = new Color(1f, 1f, 1f, a);
			yield return new WaitForSeconds(0.1f);	
		}
		a = 0;
		unlockExtremeInstructions.color = new Color(1f, 1f, 1f, a);
	}		
	
	void lockedMinimalModeMethod(GameObject g)
	{
		StopCoroutine("fadeOutMinimalInstructionsCoroutine");
		CancelInvoke("fadeOutMinimalInstructions");
		
		unlockMinimalInstructions.color = new Color(1f,1f,1f,1f);
		Invoke("fadeOutMinimalInstructions", 3);
	}
	
	void fadeOutMinimalInstructions()
	{
		StartCoroutine("fadeOutMinimalInstructionsCoroutine");	
	}		
	
	IEnumerator fadeOutMinimalInstructionsCoroutine()
	{
		float a = 1;
		
		unlockMinimalInstructions.color = new Color(1f, 1f, 1f, a);
		
		while(a > 0)
		{			
			a -= 0.1f;
			unlockMinimalInstructions.color = new Color(1f, 1f, 1f, a);
			yield return new WaitForSeconds(0.1f);	
		}
		a = 0;
		unlockMinimalInstructions.color = new Color(1f, 1f, 1f, a);
	}	
	
	void playMenuMethod(GameObject g)
	{
		playMenu.SetActive(true);	
	}		
	
	void backFromPlayMenuMethod(GameObject g)
	{
		playMenu.SetActive(false);	
	}

	/// <summary>
	/// Raises alpha by 0.1 every 0.1 seconds until black, sets it to exactly 1, waits half a second
	/// and loads GameScene, about 1.5 seconds after the click.
	/// </summary>
	IEnumerator fadeOutScreen()
	{
		while(blackScreen.alpha < 1)
		{
			blackScreen.alpha += 0.1f;
			yield return new WaitForSeconds(0.1f);	
		}		
		blackScreen.alpha = 1;
		yield return new WaitForSeconds(0.5f);		
		Application.LoadLevel("GameScene");
	}
	
	/// <summary>
	/// Twice as fast as fadeOutScreen, with ten steps of 0.05 seconds, then alpha is set to exactly
	/// 0, which enables the mode buttons.
	/// </summary>
	IEnumerator fadeInScreen()
	{
		while(blackScreen.alpha > 0)
		{
			blackScreen.alpha -= 0.1f;	
			yield return new WaitForSeconds(0.05f);	
		}
		
		blackScreen.alpha = 0;
	}	

	Color convertColor(int r,int g,int b)
	{
		return new Color(r/255f,g/255f,b/255f);		
	}
}
