/*
 * Shows the end-of-run results panel and stores the run's outcome in PlayerPrefs. `initialize`
 * caches labels and attaches click handlers, so it must run before `showResult`. `showResult`
 * unlocks modes, reports achievements and records, computes the exp earned and, after one second,
 * starts `resultRoutine`. That routine moves exp into the saved total and calls `lvUp` at each
 * threshold. `exitResults` cancels pending work and hides the panel, while the ad polling and
 * video callbacks decide when the free-energy button appears.
 */
using UnityEngine;
using System.Collections;

public class ResultScreenScript : CustomMenu {

	public const string APP_STORE_URL = "http://play.google.com/store/apps/details?id=com.selnovia.hypermaze";

	UIPanel resultScreen;

	MazeManager.GameType gType;

	/// <summary>
	/// Record for the current mode, read from PlayerPrefs in `showResult`.
	/// </summary>
	float oldRecord;
	/// <summary>
	/// Exp earned this run; `resultRoutine` counts it down to zero.
	/// </summary>
	int exp;
	/// <summary>
	/// Saved exp total; it grows as `exp` shrinks.
	/// </summary>
	int totalExp;
	/// <summary>
	/// Current level; 6 is the cap checked in `showResult`, `resultRoutine` and `lvUp`.
	/// </summary>
	int lv;
	
	public GameObject timeObject;
	UILabel timeLabel; 

	public GameObject oldRecordObject;
	UILabel oldRecordLabel;
	public GameObject newRecordObject;

	public GameObject gainedPointsObject;
	UILabel gainedPointsLabel;
	public GameObject totalPointsObject;
	UILabel totalPointsLabel;
	
	public GameObject lvUpObject;
	UILabel bonusPerLvUpLabel;
	public GameObject bonusPerLvUpObject;
	
	public GameObject resultSubMenu;

	public GameObject gameModeLabel;
	public GameObject shareFbButton;
	public GameObject shareTwButton;
	public GameObject goProButton;
	public GameObject unlockProObject;

	public GameObject freeEnergyButton;
	public GameObject messageLabelObject;
	UILabel messageLabel;
	UILabel freeEnergyLabel;
	GameObject freeEnergyCanvas;

	public GameObject resultScreenBg;

	public AudioClip blipSfx;
	public AudioClip lvUpSfx;

	//web
	public GameObject retrySubTextForWeb;

	/// <summary>
	/// Set by a tap on the background; `resultRoutine` then adds the remaining exp in one step.
	/// </summary>
	bool skipExpAnimation;
	float playedTime;

	public GameObject webRetryObject;
	public GameObject getOnAppStoreObject;

	/// <summary>
	/// Number of upcoming `showResult` calls that skip ad polling; it is set to 1 on a mode unlock,
	/// 3 after a rewarded video and 0 after a failed one.
	/// </summary>
	int freeEnergyVideoCounter;

	public void initialize (MazeManager.GameType gt) {
		resultScreen = GetComponent<UIPanel>();
		resultScreen.alpha = 0f;
		gType = gt;
		timeLabel = timeObject.GetComponent<UILabel>();
		oldRecordLabel = oldRecordObject.GetComponent<UILabel>();
		gainedPointsLabel = gainedPointsObject.GetComponent<UILabel>();
		totalPointsLabel = totalPointsObject.GetComponent<UILabel>();
		bonusPerLvUpLabel = bonusPerLvUpObject.GetComponent<UILabel>();
		resultSubMenu.SetActive(false);
		newRecordObject.SetActive(false);
		lvUpObject.SetActive(false);
		UIEventListener.Get(shareFbButton).onClick += shareFbMethod;
		UIEventListener.Get(shareTwButton).onClick += shareTwMethod;
		UIEventListener.Get(goProButton).onClick += goProMethod;
		UIEventListener.Get(resultScreenBg).onClick += skipExpAnimationMethod;
		if(gType == MazeManager.GameType.MINIMAL) {
			gameModeLabel.GetComponent<UILabel>().text = "MINIMAL MODE";
		}
		else if(gType == MazeManager.GameType.EXTREME) {
			gameModeLabel.GetComponent<UILabel>().text = "EXTREME MODE";
		}
		else {
			gameModeLabel.GetComponent<UILabel>().text = "HYPER MODE";
		}
		UIEventListener.Get(freeEnergyButton).onClick += freeEnergyMethod;
		freeEnergyLabel = freeEnergyButton.GetComponentInChildren<UILabel>();
		// Throws if the button has no child named getEnergyCanvas, because `.gameObject` is read
		// from the lookup result.
		freeEnergyCanvas = freeEnergyButton.transform.FindChild("getEnergyCanvas").gameObject;
		messageLabel = messageLabelObject.GetComponent<UILabel>();
		freeEnergyVideoCounter = 0;
	}

	/// <summary>
	/// Reads `playedTime`, so it gives the last run's time only after `showResult` has stored it.
	/// </summary>
	string getShareText() {
		string modetext = string.Empty;
		if(gType == MazeManager.GameType.MINIMAL) {
			modetext = "Minimal Mode";
		}
		else if(gType == MazeManager.GameType.EXTREME) {
			modetext = "Extreme Mode";
		}
		else {
			modetext = "Hyper Mode";
		}
		return "I survived " + GameManagerScript.formatTime(playedTime) + " in Hyper Maze Arcade (" + modetext + ")! Can you do better? " + APP_STORE_URL;
	}

	/// <summary>
	/// Builds an Android ACTION_SEND intent of type text/plain and opens a chooser from the current
	/// Unity activity; these Java calls only work in an Android player.
	/// </summary>
	void shareFbMethod(GameObject g) {
		string shareText = getShareText();

		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction",intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_TEXT"),shareText);
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intentObject, "Share Score...");
		currentActivity.Call ("startActivity", jChooser);
	}

	void shareTwMethod(GameObject g) {
		// EscapeDataString percent-encodes the spaces and the embedded link's ':', '/', '?' and
		// '=', so the whole text stays one value of the text parameter.
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(getShareText()));
	}

	void goProMethod(GameObject g) {
		iTunesConnectorScript.getConnector.openProMenu(this);
	}

	void getAppStoreMethod(GameObject g) {

	}

	/// <summary>
	/// After a successful purchase, the result routine runs again one second later; that routine
	/// only animates exp when the stored Pro flag is 7.
	/// </summary>
	public override void returnFromItunes (bool success)
	{
		if(success) {
			unlockProObject.SetActive(false);
			Invoke("callResultRoutine",1f);
		}
	}

	/// <summary>
	/// Repeats every 0.5 s once `showResult` starts it; as soon as an ad is ready, it shows the
	/// button and stops repeating.
	/// </summary>
	void adsPolling () {
		if(UnityAdsHelper.isReady()) {
			freeEnergyButton.SetActive(true);
			CancelInvoke("adsPolling");
		}
		else {
			freeEnergyButton.SetActive(false);
		}
	}

	public void showResult(float pTime, int energy) {
		freeEnergyButton.SetActive(false);
		messageLabel.text = string.Empty;
		if(gType == MazeManager.GameType.HYPER) {
			// Both unlocks can happen in one run: at 130 s both flags are set, and the label ends
			// on the extreme message because that branch writes last.
			if(pTime >= 60f && PlayerPrefs.GetInt("unlockMinimal") != 7) {
				PlayerPrefs.SetInt("unlockMinimal",7);
				messageLabel.text = "MINIMAL MODE UNLOCKED!";
				freeEnergyVideoCounter = 1;
			}
			if(pTime >= 120f && PlayerPrefs.GetInt("unlockExtreme") != 7) {
				PlayerPrefs.SetInt("unlockExtreme",7);
				messageLabel.text = "EXTREME MODE UNLOCKED!";
				freeEnergyVideoCounter = 1;
			}
		}
		// Ad polling is skipped while the counter is positive, and each skip uses one count. After
		// a rewarded video (counter 3), the next three results skip polling and the fourth polls
		// again.
		if(freeEnergyVideoCounter <= 0) {
			InvokeRepeating("adsPolling",0.3f,0.5f);
		}
		else {
			freeEnergyVideoCounter--;
		}
		playedTime = pTime;
		PlayerPrefs.SetInt("Energy",energy);
	
		if(PlayerPrefs.GetInt("Pro") == 7) {
			unlockProObject.SetActive(false);
		} else {
			// Only non-Pro runs longer than 59 s raise this counter.
			if(pTime > 59f) {
				PlayerPrefs.SetInt("ExpTutorial",PlayerPrefs.GetInt("ExpTutorial")+1);
			}
		}

		timeLabel.text = "TIME: " + GameManagerScript.formatTime(playedTime);
		
		// Each achievement is reported until its success callback stores its flag. The tests are
		// strict: a hyper run of exactly 60 s unlocks minimal mode (>=) but does not report the 60
		// s achievement (>).
		if(PlayerPrefs.GetInt("google") == 7) {
			if(gType == MazeManager.GameType.HYPER) {
				if(pTime > 120f && PlayerPrefs.GetInt("120s") != 7) {
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_120S_HYPER", 100.0f, (bool success) => {
						if(success) { PlayerPrefs.SetInt("120s",7); }
					});
				}
				if(pTime > 90f && PlayerPrefs.GetInt("90s") != 7) {
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_90S_HYPER", 100.0f, (bool success) => {
						if(success) { PlayerPrefs.SetInt("90s",7); }
					});
				}
				if(pTime > 60f && PlayerPrefs.GetInt("60s") != 7) {
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_60S_HYPER", 100.0f, (bool success) => {
						if(success) { PlayerPrefs.SetInt("60s",7); }
					});
				}
				if(pTime > 30f && PlayerPrefs.GetInt("30s") != 7) {
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_30S_HYPER", 100.0f, (bool success) => {
						if(success) { PlayerPrefs.SetInt("30s",7); }
					});
				}
			
			}
			else if(gType == MazeManager.GameType.EXTREME){
				if(pTime > 60f && PlayerPrefs.GetInt("extreme60s") != 7) {
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_60S_EXTREME", 100.0f, (bool success) => {
						if(success) { PlayerPrefs.SetInt("extreme60s",7); }
					});
				}
			}

		}
		// A new record needs a strictly longer time, so a tie keeps the old one. The leaderboard
		// score is in milliseconds: 75.4321 s becomes 75432.
		if(gType == MazeManager.GameType.MINIMAL) {
			oldRecord = PlayerPrefs.GetFloat("minimalRecord");
			if(playedTime > oldRecord) {
				newRecordObject.SetActive(true);
				PlayerPrefs.SetFloat("minimalRecord",playedTime);
				oldRecordLabel.text = "RECORD: " + GameManagerScript.formatTime(playedTime);
				if(PlayerPrefs.GetInt("google") == 7 && !Application.isEditor) {
					int ms = Mathf.RoundToInt(playedTime*1000f);
					Social.ReportScore(ms,"YOUR_LEADERBOARD_ID_MINIMAL",(bool success) => {
						//do nothing
					});
				}
			}
			else {
				oldRecordLabel.text = "RECORD: " + GameManagerScript.formatTime(oldRecord);
			}
		}
		else if(gType == MazeManager.GameType.EXTREME) {
			oldRecord = PlayerPrefs.GetFloat("extremeRecord");
			if(playedTime > oldRecord) {
				newRecordObject.SetActive(true);
				PlayerPrefs.SetFloat("extremeRecord",playedTime);
				oldRecordLabel.text = "RECORD: " + GameManagerScript.formatTime(playedTime);
				if(PlayerPrefs.GetInt("google") == 7 && !Application.isEditor) {
					int ms = Mathf.RoundToInt(playedTime*1000f);
					Social.ReportScore(ms,"YOUR_LEADERBOARD_ID_EXTREME",(bool success) => {
						//do nothing
					});
				}
			}
			else {
				oldRecordLabel.text = "RECORD: " + GameManagerScript.formatTime(oldRecord);
			}
		}
		else {
			oldRecord = PlayerPrefs.GetFloat("hyperRecord");
			if(playedTime > oldRecord) {
				newRecordObject.SetActive(true);
				PlayerPrefs.SetFloat("hyperRecord",playedTime);
				oldRecordLabel.text = "RECORD: " + GameManagerScript.formatTime(playedTime);
				if(PlayerPrefs.GetInt("google") == 7 && !Application.isEditor) {
					int ms = Mathf.RoundToInt(playedTime*1000f);
					Social.ReportScore(ms,"YOUR_LEADERBOARD_ID_HYPER",(bool success) => {
						//do nothing
					});
				}
			}
			else {
				oldRecordLabel.text = "RECORD: " + GameManagerScript.formatTime(oldRecord);
			}
		}

		// Exp is the time divided by a per-mode factor, truncated by the int cast. A 95 s run
		// gives 47 in hyper, 31 in minimal and 95 in extreme.
		totalExp = PlayerPrefs.GetInt("exp");
		if(gType == MazeManager.GameType.HYPER) {
			exp = (int)(playedTime/2f);
		}
		else if(gType == MazeManager.GameType.MINIMAL) {
			exp = (int)(playedTime/3f);
		}
		else if(gType == MazeManager.GameType.EXTREME) {
			exp = (int)(playedTime);
		}
		lv = PlayerPrefs.GetInt("lv");
		gainedPointsLabel.text = "EXP: " + exp;
		if(lv >= 6) {
			totalPointsLabel.text = "SAVED: MAX";
		}
		else {
			totalPointsLabel.text = "SAVED: " + totalExp;
		}

		resultScreen.alpha = 1f;
		skipExpAnimation = false;
		// The panel becomes visible at once, but the exp routine starts one second later.
		Invoke("callResultRoutine",1f);

	}

	void callResultRoutine() {
		StartCoroutine("resultRoutine");
	}

	void skipExpAnimationMethod(GameObject g) {
		skipExpAnimation = true;
	}

	/// <summary>
	/// Exp is only transferred when the stored Pro flag is 7 and the level is below 6. Each 0.05 s
	/// step moves one point and levels up when the total passes lv² × 35 (140 at level 2). Skipping
	/// moves all but one point at once, and the last point goes through the normal step. The total
	/// is saved only after the loop ends. Otherwise the sub menu just appears after one second and
	/// no exp is added.
	/// </summary>
	IEnumerator resultRoutine() {
		if(PlayerPrefs.GetInt("Pro") == 7 && PlayerPrefs.GetInt("lv") < 6) {
			while(exp > 0) {
				if(skipExpAnimation) {
					totalExp += (exp - 1);
					exp = 1;
					if(totalExp > Mathf.Pow(lv,2f)*35f) {
						lvUp();
					}
				}
				exp--;
				totalExp++;
				totalPointsLabel.text = "TOT: " + totalExp;
				audio.PlayOneShot(blipSfx);
				if(totalExp > Mathf.Pow(lv,2f)*35f) {
					lvUp();
				}
				yield return new WaitForSeconds(0.05f);
			}
			PlayerPrefs.SetInt("exp",totalExp);
			resultSubMenu.SetActive(true);
		}
		else {
			yield return new WaitForSeconds(1f);
			resultSubMenu.SetActive(true);
		}

	}

	/// <summary>
	/// Cancels the pending invoke and the coroutine so neither can reactivate the sub menu after
	/// hiding. It also resets the free-energy button for the next result.
	/// </summary>
	public void exitResults() {
		CancelInvoke("callResultRoutine");
		StopCoroutine("resultRoutine");
		resultScreen.alpha = 0f;
		resultSubMenu.SetActive(false);
		newRecordObject.SetActive(false);
		lvUpObject.SetActive(false);
		CancelInvoke("adsPolling");
		freeEnergyLabel.text = "Free ENERGY   ";
		freeEnergyCanvas.SetActive(true);
	}

	/// <summary>
	/// The bonus uses the level after the increment, so going from 2 to 3 adds 30 energy to the
	/// value that `showResult` saved.
	/// </summary>
	void lvUp() {
		if(lv < 6) {
			audio.PlayOneShot(lvUpSfx);
			lvUpObject.SetActive(true);
			lv++;
			int eBonus = lv*10;
			bonusPerLvUpLabel.text = "LV "+lv+": +"+eBonus+" ENERGY";
			PlayerPrefs.SetInt("Energy",PlayerPrefs.GetInt("Energy") + eBonus);
			PlayerPrefs.SetInt("lv",lv);
		}
	}

	/// <summary>
	/// After a reward the canvas is inactive, so taps do nothing until `exitResults` turns it back
	/// on.
	/// </summary>
	void freeEnergyMethod(GameObject g) {
		if(freeEnergyCanvas.activeSelf && UnityAdsHelper.isReady()) {
			UnityAdsHelper.ShowAd(this);
		}
	}

	/// <summary>
	/// Random.Range with int bounds excludes the maximum, so the reward is 10 to 15 energy.
	/// </summary>
	public void videoSuccess() {
		int x = Random.Range(10,16);
		PlayerPrefs.SetInt("Energy",PlayerPrefs.GetInt("Energy") + x);
		freeEnergyLabel.text = "you got " + x.ToString() + " energy!";
		freeEnergyCanvas.SetActive(false);
		freeEnergyVideoCounter = 3;
	}

	public void videoFail() {
		freeEnergyVideoCounter = 0;
	}

}
