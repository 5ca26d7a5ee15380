/*
 * Runs one play session of the game scene. Start finds the UI and scene objects and reads the mode
 * and tutorial flags from PlayerPrefs. prepareGame then resets the per-run state and either starts
 * the beginCountDown coroutine or schedules the first tutorial panel. While isPlay is set, Update
 * advances the play and stage timers and ticks the maze, spawn, camera and missile objects. It
 * calls goToNextStage each time nextStageTimer reaches nextStageDelta. One energy counter is
 * shared by pickups, enemy hits, power purchases and the paid continue. die either offers that
 * continue once per run or ends the run with results and an ad.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;

public class GameManagerScript : MonoBehaviour {

	/// <summary>
	/// The continue price is this factor times playTimer in seconds, truncated, so it grows with
	/// time played rather than with stage. For example, 95.4 s of play costs (int)47.7 = 47 energy.
	/// </summary>
	private const float LAST_CHANCE_DEFAULT_ENERGY_PERSTAGE = 0.5f;
	/// <summary>
	/// Set in Start when PlayerPrefs "DEBUGMODE_GM" equals 7. It enables the P/O keys, skips the
	/// GET READY wait, leaves the death trigger off and tops up energy in prepareGame.
	/// </summary>
	private bool DEBUGMODE = false;
	public GameObject debugGameObject;
	/// <summary>
	/// Charged by explodeMaze.
	/// </summary>
	private int ENERGY_FOR_EXPLOSION = 7;
	/// <summary>
	/// Charged by showRightPath, which buys a shield in EXTREME and a path display in the other
	/// modes.
	/// </summary>
	private int ENERGY_FOR_PATH = 3;
	/// <summary>
	/// Charged by autoMode, which starts bullet time in EXTREME and calls m.teleport in the other
	/// modes.
	/// </summary>
	private int ENERGY_FOR_AUTO = 15;

	/// <summary>
	/// True from the start of powersMenuPopUp until hidePowersMenu. While it is set, pauseGame is
	/// ignored and die closes the menu first.
	/// </summary>
	private bool inPowersMenu;


	#region GAME_VARIABLES

	//camera
	private Transform mainCameraTransform;
	/// <summary>
	/// Child 0 of the main camera. Each mode gives it its own local pose, while the parent's world
	/// position is set separately.
	/// </summary>
	private Transform camLocalTransform;

	/// <summary>
	/// World position of the main camera at the start of every run; prepareGame uses z 0 instead in
	/// EXTREME.
	/// </summary>
	private Vector3 mainCameraPlayPosition = new Vector3(21f, 60f, -20f);
	//normal
	private Vector3 localCamMinimalPosition = Vector3.zero;
	/// <summary>
	/// MINIMAL pose.
	/// </summary>
	private Vector3 localCamMinimalRotation = new Vector3 (90f, 0f, 0f);
	//1st stage
	private Vector3 localCamHyperPosition = Vector3.zero;
	/// <summary>
	/// Pose for HYPER and TUTORIAL at stage 1.
	/// </summary>
	private Vector3 localCamHyperRotation = new Vector3 (90f, 180f, 0f);
	//x stage
	private Vector3 localCamHyperPositionPrespective = new Vector3(0.0f,-2f,30f);
	/// <summary>
	/// EXTREME uses this pose from the start. HYPER animates toward it at stage 2 through
	/// moveCamToPerspective and rotateCamToPerspective.
	/// </summary>
	private Vector3 localCamHyperRotationPrespective = new Vector3(48f,180f,0f);
		
	private CameraMovements cameraMovements;
	private ExtremeCamera extremeCam;

	//gamemanager
	private MazeManager m;
	private SpawnManager sm;

	//deathTriggerSphere
	private GameObject deathTrigger;
	/// <summary>
	/// Instantiated once in Start and parented to the main camera so it follows it. Its local z is
	/// 48.5 and becomes 44.5 once the perspective rotation finishes.
	/// </summary>
	public GameObject deathTriggerPrefab;

	//hiteffect
	public GameObject hitEffect;
	/// <summary>
	/// Emission is switched on for 0.5 s per enemy hit by applyHitEffect.
	/// </summary>
	private ParticleSystem hitParticles;

	//menu&gameover screen
	public GameObject uiRoot;
	private GameObject powersMenu;
	private Camera uiCamera;
	private UILabel uiTime;
	private UILabel uiEnergy;
	private UILabel stageUpLabel;
	private UILabel countDown;
	private UISprite blackScreen;
	private GameObject pauseScreen;

	private GameObject lastChanceScreen;
	private LastChanceCountdown lCountDown;
	private UILabel lastChanceLabel;

	private ResultScreenScript resultScreen;

	/// <summary>
	/// Gates everything Update does. Pause, die and several tutorial panels clear it. It is set
	/// again by the end of the countdown, unPauseGame, finishedLastChanceMoveCamera and
	/// returnFromTutorial.
	/// </summary>
	private bool isPlay;
	/// <summary>
	/// Seconds of play. It is shown in uiTime, sets the continue price and goes to the result
	/// screen. During bullet time it advances only on alternate frames.
	/// </summary>
	private float playTimer;
	/// <summary>
	/// Reset to 0 whenever a stage change fires, so any overshoot past nextStageDelta is dropped.
	/// </summary>
	private float nextStageTimer;
	/// <summary>
	/// Length of the current stage in seconds. It only changes when a goToNextStage case assigns
	/// it, so a value persists across the stages that don't.
	/// </summary>
	private float nextStageDelta;

	/// <summary>
	/// Kept across frames of showStageUpLabelCoroutine because the accelerating phase adds to the
	/// previous frame's speed.
	/// </summary>
	private float stageUpLabelSpeed = 0f;
	/// <summary>
	/// Read from PlayerPrefs "lv". Every pickup adds playerLv − 1 on top of its stage reward.
	/// </summary>
	private int playerLv;
	/// <summary>
	/// Energy for this run, loaded from PlayerPrefs "Energy" or set to 999 in the tutorial. This
	/// class writes it back to PlayerPrefs only in the debug top-up and in useLastChance.
	/// </summary>
	private int energy;
	private MazeManager.GameType gType;
	/// <summary>
	/// Starts at 1 and is raised by goToNextStage. It selects the hit penalty, the pickup reward
	/// and whether a continue is offered.
	/// </summary>
	private int stage=1;
	private float countDownTimer;

	public Font font;
	private EnergyIcon energyIcon;
	/// <summary>
	/// Allows one continue per run; prepareGame clears it for a retry.
	/// </summary>
	private bool usedLastChance;
	#endregion

	#region TUTORIAL_VARIABLES


	public GameObject tutorialEndPrefab;
	public GameObject tutorialMovementsPrefab;
	public GameObject tutorialPupsPrefab;
	public GameObject tutorialPowersMenuPrefab;
	public GameObject tutorialPowersUsePrefab;
	public GameObject tutorialLastPrefab;
	/// <summary>
	/// Set when the POWERSUSE tutorial step resumes play. While it is true in the tutorial, Update
	/// returns before ticking any object, and explodeMaze clears it.
	/// </summary>
	bool modoOscenoPerBloccareIlPlayer;

	/// <summary>
	/// returnFromTutorial steps through these phases in this order.
	/// </summary>
	private enum TutorialPhase{MOVE,PUP,POWERSMENU,POWERSUSE,LAST};
	public GameObject tutorialTips;
	TutorialPhase currentTutorialPhase;

	#endregion

	#region EXTREME_VARIABLES

	private MissileManager missileManager;

	#endregion

	#region BULLET_TIME_VARIABLES

	/// <summary>
	/// Only autoMode in EXTREME turns this on. While it is on, the timers in Update advance on
	/// every other frame.
	/// </summary>
	private bool bulletTime;
	/// <summary>
	/// Flipped each frame during bullet time, so the timers advance only when it is true.
	/// </summary>
	private bool isBulletTimeUpdateFrame;
	/// <summary>
	/// Bullet time lasts this many seconds, counted every frame by bulletTimeTimer.
	/// </summary>
	private float bulletTimeDelta = 5f;
	private float bulletTimeTimer;
	/// <summary>
	/// Ensures bulletTimeStopSfx plays once, when 1.5 s of bullet time have passed.
	/// </summary>
	bool playedBulletTimeResumeFx;

	#endregion





	#region GENERAL_METHODS

	// Use this for initialization
	void Start () {
		// Debug mode needs PlayerPrefs "DEBUGMODE_GM" to equal 7.
		if(PlayerPrefs.GetInt("DEBUGMODE_GM")==7){
			DEBUGMODE=true;
		}

		// The black sprite covers the screen until the countdown or the first tutorial step clears
		// it.
		blackScreen = uiRoot.transform.FindChild ("BlackScreen").GetComponent<UISprite>();
		blackScreen.alpha = 255;

		countDown = uiRoot.transform.FindChild ("countDown").GetComponent<UILabel>();
		countDown.text = string.Empty;

		pauseScreen = uiRoot.transform.FindChild ("PauseScreen").gameObject;
		pauseScreen.SetActive (false);

		lastChanceScreen = uiRoot.transform.FindChild ("lastChanceMenu").gameObject;
		lastChanceLabel = lastChanceScreen.transform.FindChild ("continueLabel").GetComponent<UILabel>();
		lCountDown = lastChanceScreen.transform.FindChild("LastCountDown").GetComponent<LastChanceCountdown>();
		lastChanceScreen.SetActive (false);

		uiCamera = uiRoot.transform.FindChild ("uiCamera").GetComponent<Camera> ();
		uiEnergy = GameObject.Find ("energy").GetComponent<UILabel> ();
		uiTime = GameObject.Find ("playTime").GetComponent<UILabel> ();
		energyIcon = GameObject.Find ("energy").GetComponent<EnergyIcon> ();
		stageUpLabel = uiRoot.transform.FindChild ("nextStage").GetComponent<UILabel> ();
		resultScreen = uiRoot.transform.FindChild ("resultScreen").GetComponent<ResultScreenScript> ();
		powersMenu = uiRoot.transform.FindChild ("powersMenu").gameObject;
		powersMenu.SetActive (false);
		// Game controls start disabled.
		InputManager.activateGameControls (false);

		// PlayerPrefs "mode" values 0, 1 and 2 pick MINIMAL, HYPER and EXTREME. Any other value
		// leaves gType at the enum default.
		int t = PlayerPrefs.GetInt ("mode");
			if (t==0) {
				gType = MazeManager.GameType.MINIMAL;

			} else if (t==1) {
				gType=MazeManager.GameType.HYPER;
			}else if(t==2){
				gType=MazeManager.GameType.EXTREME;
			}
		// This tint is decided before the tutorial override below, so a tutorial run started with
		// mode 2 keeps the tinted countdown.
		if (gType == MazeManager.GameType.EXTREME) {
			countDown.effectColor=new Color(1, 0.5f, 0.5f);
		}
		
		// Until PlayerPrefs "Tutorial" equals 7, every run is the tutorial, whatever the saved
		// mode.
		if (PlayerPrefs.GetInt ("Tutorial") != 7) {
			gType = MazeManager.GameType.TUTORIAL;
		}
		hitParticles = hitEffect.GetComponent<ParticleSystem> ();
		hitParticles.enableEmission = false;

		// Initialized after the tutorial override so the result screen gets the final gType.
		resultScreen.initialize (gType);

		m = GameObject.Find ("MazeManager").GetComponent<MazeManager> ();
		sm = GameObject.Find ("SpawnManager").GetComponent<SpawnManager> ();
		mainCameraTransform = GameObject.Find ("MainCamera").transform;
		camLocalTransform = mainCameraTransform.GetChild (0).transform;
		cameraMovements = camLocalTransform.GetComponent<CameraMovements> ();
		extremeCam = camLocalTransform.GetComponent<ExtremeCamera> ();


		// Created inactive. beginCountDown enables it when play starts, and only outside debug
		// mode.
		deathTrigger = Instantiate (deathTriggerPrefab) as GameObject;
		deathTrigger.transform.parent = mainCameraTransform;
		deathTrigger.transform.localRotation = Quaternion.identity;
		deathTrigger.transform.localPosition = new Vector3 (0f, -60f, 48.5f);
		deathTrigger.SetActive (false);

		// The object returned by m.beforeInit is passed to sm.initialize, so beforeInit must run
		// first.
		GameObject place = m.beforeInit ();


		sm.initialize (gType, place);
		MusicManager.instance.init (gType);

		// Resetting ShowAds at every scene start makes the first run ending in this scene eligible
		// for an interstitial.
		PlayerPrefs.SetInt ("ShowAds", 0);
		// In EXTREME the missile manager is set up and the two power icons are swapped, matching
		// the shield and bullet-time powers.
		if (gType == MazeManager.GameType.EXTREME) {
			missileManager=GameObject.Find("MissileManager").GetComponent<MissileManager>();
			missileManager.init(m);
			powersMenu.transform.FindChild("1").GetComponent<UISprite>().spriteName="power3";
			powersMenu.transform.FindChild("2").GetComponent<UISprite>().spriteName="power4";
		}
		// Runs last because it uses every reference found above.
		prepareGame ();


		if (DEBUGMODE) {
			debugGameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Resets all per-run state. It is used both for the first start and by retry, and it calls
	/// m.init before choosing the camera pose and stage length.
	/// </summary>
	private void prepareGame(){
				
		stageUpLabel.enabled=false;
		stageUpLabel.transform.localPosition=new Vector3(-450,0,0);
		stage = 1;
		playerLv = PlayerPrefs.GetInt ("lv");
		m.init (this, gType, playerLv);
		// Stage length is 16 s in MINIMAL and 10 s in the other modes; goToNextStage may change it
		// later.
		if (gType == MazeManager.GameType.MINIMAL) {
			camLocalTransform.localPosition = localCamMinimalPosition;
			camLocalTransform.localEulerAngles = localCamMinimalRotation;
			nextStageDelta=16;
		} else if(gType==MazeManager.GameType.EXTREME){
			camLocalTransform.localPosition = localCamHyperPositionPrespective;
			camLocalTransform.localEulerAngles = localCamHyperRotationPrespective;
			nextStageDelta=10;
		} else {
			camLocalTransform.localPosition = localCamHyperPosition;
			camLocalTransform.localEulerAngles = localCamHyperRotation;
			nextStageDelta=10;
		}
		if (gType == MazeManager.GameType.TUTORIAL) {
			// The tutorial gets a fixed 999 and never reads the saved energy.
			energy = 999;
		} else {
			energy = PlayerPrefs.GetInt ("Energy");
		}
		// Debug top-up: saved energy below 200 gets 100 more and is stored. For example, 150
		// becomes 250.
		if (DEBUGMODE && energy < 200) {
			energy = energy + 100;
			PlayerPrefs.SetInt ("Energy", energy);
		}
		updateEnergyLabel ();

		playTimer = 0;
		nextStageTimer = 0;
		countDownTimer = 0.0f;
		hitParticles.enableEmission = false;

		mainCameraTransform.position = mainCameraPlayPosition;
		if (gType == MazeManager.GameType.EXTREME) {
			mainCameraTransform.position=new Vector3(21,60,0);
		}

		deathTrigger.transform.localPosition = new Vector3 (0f, -60f, 48.5f);
		inPowersMenu = false;

		usedLastChance = false;

		bulletTime = false;
		isBulletTimeUpdateFrame = false;

		// The interstitial is cached unless PlayerPrefs "Pro" equals 7. showAd uses the same
		// check.
		if (PlayerPrefs.GetInt ("Pro") != 7) {
			Chartboost.cacheInterstitial (CBLocation.Default);
		}

		// The tutorial locks both power icons, hides the pause button and shows the movement panel
		// after 2 s instead of counting down.
		if (gType == MazeManager.GameType.TUTORIAL) {
			powersMenu.transform.FindChild("1").GetComponent<UISprite>().spriteName="power_lock";
			powersMenu.transform.FindChild("2").GetComponent<UISprite>().spriteName="power_lock";


			uiRoot.transform.FindChild ("pauseButton").gameObject.SetActive (false);
			deathTrigger.SetActive (false);
			Invoke ("showMovementsTutorial", 2.0f);
		} else {
			StartCoroutine ("beginCountDown");
		}
		

	}

	/// <summary>
	/// Shows GET READY and waits 1 s (skipped in debug). It then counts countDownTimer up by
	/// deltaTime and shows 3, 2, 1; for example, 1.4 s shows "2". prepareGame must reset
	/// countDownTimer to 0 or a retry would skip the count.
	/// </summary>
	IEnumerator beginCountDown(){

		countDown.text = "GET READY\n";
		MusicManager.instance.getReadySfx ();
		if(!DEBUGMODE){
		yield return new WaitForSeconds (1.0f);
		}
		MusicManager.instance.prepareMusicForGame ();

		while (countDownTimer < 3) {
			countDownTimer = countDownTimer + Time.deltaTime;
			if (countDownTimer < 1) {
				countDown.text = "3";
			} else if (countDownTimer < 2) {
				countDown.text = "2";
			} else if (countDownTimer < 3) {
				countDown.text = "1";
			}
			yield return null;
		}
		countDown.text = string.Empty;

		// Play begins here: the screen is uncovered, spawning starts and isPlay lets Update run.
		blackScreen.alpha = 0;
		energyIcon.activateNormalParticles (true);
		m.beginSpawn ();
		isPlay = true;

		if(!DEBUGMODE){
		deathTrigger.SetActive (true);
		}

		// EXTREME starts tunnels, objects and missiles at stage 1, whereas HYPER starts them at
		// stage 2.
		if (gType == MazeManager.GameType.EXTREME) {
			sm.activateTunnelParticles();
			sm.beginSpawnObjects();
			sm.beginSpawnTunnels(0);
			missileManager.startLaunching();
		}
	}

	// Update is called once per frame
	void Update () {
		// Debug keys: P opens the powers menu and O closes it.
		if (DEBUGMODE) {
			if (Input.GetKeyDown ("p")&&!inPowersMenu) {
				showPowersMenu();
			}
			if(Input.GetKeyDown("o")&&inPowersMenu){
				hidePowersMenu();
			}
		}
		if (isPlay) {
			// With the flip, playTimer and nextStageTimer grow at half rate during bullet time.
			// Five seconds of bullet time add about 2.5 s.
			if (bulletTime) {
				isBulletTimeUpdateFrame=!isBulletTimeUpdateFrame;
			}
			// The tutorial keeps no timers, so its stage never advances.
			if (gType != MazeManager.GameType.TUTORIAL) {
				if(!bulletTime||isBulletTimeUpdateFrame){
				playTimer = playTimer + Time.deltaTime;
				nextStageTimer = nextStageTimer + Time.deltaTime;
				}
				if (nextStageTimer >= nextStageDelta) {
					nextStageTimer = 0.0f;
					goToNextStage ();
				}

				uiTime.text = formatTime (playTimer);
			}else{
				// While the tutorial flag is set, no maze, camera or spawn updates run.
				if(modoOscenoPerBloccareIlPlayer){return;}}

			// The objects are ticked in this order every playing frame. The EXTREME ones also
			// receive the bulletTime flag.
			m.mUpdate (bulletTime);
			cameraMovements.cUpdate ();
			sm.sUpdate ();
			if(gType==MazeManager.GameType.EXTREME){
				missileManager.eUpdate(bulletTime);
				extremeCam.ecUpdate(bulletTime);
			}

			// bulletTimeTimer counts every frame, not just alternate ones: the resume sound plays
			// at 1.5 s and bullet time ends at bulletTimeDelta.
			if(bulletTime){
				bulletTimeTimer +=Time.deltaTime;
				if(bulletTimeTimer>=1.5f && !playedBulletTimeResumeFx){
					MusicManager.instance.bulletTimeStopSfx();
					playedBulletTimeResumeFx=true;
				}
				if(bulletTimeTimer >= bulletTimeDelta){
					bulletTimeTimer=0;
					bulletTime=false;
					isBulletTimeUpdateFrame=false;
					MusicManager.instance.bulletResumeMusic();
				}
			}
		}	

	}

	/// <summary>
	/// stage is raised before the switch, so each case matches the new stage number. TUTORIAL has
	/// no branch and changes nothing else.
	/// </summary>
	private void goToNextStage(){
		stage++;
		if (gType == MazeManager.GameType.HYPER) {

			
				// HYPER follows a script for stages 2–13 and then alternates. Stage 3 sets 7.5 s,
				// which holds through stage 13; after that, even stages last 15.1 s and odd ones
				// 30.5 s.
				switch ( stage ) {
				case 2:{
					MusicManager.instance.nextLoop ();
					showStageUpLabel ();
					MusicManager.instance.nextStageSfx ();
					// The first HYPER stage-up starts tunnels and objects and moves the camera to
					// the perspective pose.
					nextStageDelta = 15.1f;

					sm.activateTunnelParticles();
						moveLocalCameraToPerspectivePosition ();
					sm.beginSpawnObjects ();
					sm.beginSpawnTunnels(0);
					m.increaseCameraTargetSpeed ();
					break;
				}
				case 3:{
					MusicManager.instance.nextLoop ();
					showStageUpLabel ();
					MusicManager.instance.nextStageSfx ();
					nextStageDelta = 7.5f;


					sm.activateChaosParticles ();
					m.increaseCameraTargetSpeed ();
					break;
				}
				case 4:{
					sm.beginSpawnTunnels (1);
					sm.deactivateChaosParticles ();
					sm.activateLightParticles ();
					m.increaseCameraTargetSpeed ();
					break;
				}
				case 5:{
					MusicManager.instance.nextLoop ();
					showStageUpLabel ();
					MusicManager.instance.nextStageSfx ();

					sm.activateLaserEffect (120);
					sm.activateChaosParticles ();
					sm.deactivateLightParticles ();
					m.increaseCameraTargetSpeed ();


					break;
				}
				case 6:{
					sm.deactivateLaserEffect();
					sm.activateLightParticles ();
					sm.deactivateChaosParticles ();
					sm.beginSpawnTunnels(2);
					m.increaseCameraTargetSpeed ();
					break;
				}
				case 7:{
					sm.activateChaosParticles ();
					sm.deactivateLightParticles ();
					m.increaseCameraTargetSpeed ();
					break;
				}
				case 8:{
					sm.activateLaserEffect (150);
					m.decreaseCameraTargetSpeed ();
					break;
				}
				case 9:{
					MusicManager.instance.nextLoop ();
					showStageUpLabel ();
					MusicManager.instance.nextStageSfx ();

					sm.deactivateLaserEffect ();
					sm.beginSpawnTunnels (3);
					sm.deactivateChaosParticles ();
					cameraMovements.startMoving ();
					m.decreaseCameraTargetSpeed ();
					m.decreaseCameraTargetSpeed ();
					break;
				}
				case 10:{
					sm.deactivateLightParticles ();
					sm.activateChaosParticles ();
					sm.activateLaserEffect(170);
					break;
				}
				case 11:{
					MusicManager.instance.nextLoop ();
					showStageUpLabel ();
					MusicManager.instance.nextStageSfx ();
					sm.deactivateLightParticles();
					sm.deactivateLaserEffect ();
					sm.toWhite();
					m.increaseCameraTargetSpeed ();
					break;
				}
				case 12:{
					sm.activateLightParticles();
					sm.beginSpawnTunnels(4);
					m.increaseCameraTargetSpeed ();
					break;
				}
				case 13:{
					sm.deactivateChaosParticles();
					break;
				}
				default:{
					// Stage 14 is even, so it raises camera speed and sets 15.1 s. Stage 15 is
					// odd, so it raises speed and sets 30.5 s. From stage 19 on, speed no longer
					// changes.
					if (stage % 2 == 0) {
						if(stage==14||stage==18){m.increaseCameraTargetSpeed ();}
						MusicManager.instance.nextLoop ();
						showStageUpLabel ();
						MusicManager.instance.nextStageSfx ();
						nextStageDelta = 15.1f;

						sm.beginSpawnTunnels (4);
						cameraMovements.returnToInitialPosition ();
						sm.toBlack ();
						sm.activateLightParticles ();
					} else {
						if(stage==15){m.increaseCameraTargetSpeed ();}
						MusicManager.instance.nextLoop ();
						showStageUpLabel ();
						MusicManager.instance.nextStageSfx ();
						nextStageDelta = 30.5f;
						

						sm.beginSpawnTunnels (4);
						sm.toWhite();
						cameraMovements.startMoving ();
						sm.activateChaosParticles ();
						sm.deactivateLightParticles ();
					}
					break;
				}
				}
				

		} else if (gType == MazeManager.GameType.MINIMAL) {
			// Every MINIMAL stage-up shows the label and advances the music, and nextStageDelta
			// stays at 16 s.
			MusicManager.instance.nextLoop ();
			showStageUpLabel ();
			MusicManager.instance.nextStageSfx ();

			// Because stage is already at least 2, camera speed rises on stages 2–5, 8, 10 and 14.
			if (stage < 6) {
				m.increaseCameraTargetSpeed ();
			} else if (stage == 8) {
				m.increaseCameraTargetSpeed ();
			} else if (stage == 10) {
				m.increaseCameraTargetSpeed ();
			} else if (stage == 14) {
				m.increaseCameraTargetSpeed ();
			}
			if (stage == 3) {
				sm.activateMainMatColorLerpForMinimal ();
			}
			if (stage == 6) {
				sm.activateLightInTimeWithMusic();}
			
		} else if (gType==MazeManager.GameType.EXTREME) {
			// EXTREME sets 7.5 s at stage 2 and keeps it through stage 11. After that, even stages
			// last 15 s and odd ones 30 s.
			switch(stage){
			case 2:{
				showStageUpLabel();
				MusicManager.instance.nextStageSfx();
				MusicManager.instance.nextLoop();

				nextStageDelta=7.5f;
				sm.activateLightParticles();
				break;
			}
			case 3:{
				showStageUpLabel();
				MusicManager.instance.nextStageSfx();
				MusicManager.instance.nextLoop();

				sm.activateChaosParticles();
				sm.deactivateLightParticles();
				sm.beginSpawnTunnels(1);
				sm.activateStrobo();
				m.increaseCameraTargetSpeed();
				break;
			}
			case 4:{
				showStageUpLabel();
				MusicManager.instance.nextStageSfx();
				MusicManager.instance.nextLoop();

				sm.deactivateStrobo();
				sm.deactivateChaosParticles();
				sm.activateLightParticles();
				sm.beginSpawnTunnels(2);
				break;
			}
			case 5:{
				sm.activateChaosParticles();
				break;
			}
			case 6:{
				showStageUpLabel();
				MusicManager.instance.nextStageSfx();
				MusicManager.instance.nextLoop();
				sm.beginSpawnTunnels(3);
				// Stage 6 stops the missiles, lowers camera speed three times and starts the
				// extreme camera moving. Stage 10 restarts the missiles.
				missileManager.stopLaunching();
				extremeCam.startMoving();
				m.decreaseCameraTargetSpeed();
				m.decreaseCameraTargetSpeed();
				m.decreaseCameraTargetSpeed();
				sm.deactivateLightParticles();
				sm.deactivateChaosParticles();
				break;
			}
			case 7:{
				sm.activateLightParticles();
				break;
			}
			case 8:{
				showStageUpLabel();
				MusicManager.instance.nextStageSfx();
				MusicManager.instance.nextLoop();

				sm.deactivateLightParticles();
				sm.activateStrobo();
				extremeCam.barrelRoll();
				break;
			}
			case 9:{
				sm.activateChaosParticles();
				sm.beginSpawnTunnels(4);
				break;
			}
			case 10:{
				missileManager.startLaunching();
				sm.deactivateChaosParticles();
				sm.activateLightParticles();
				break;
			}
			case 11:{
				sm.deactivateLightParticles();
				extremeCam.barrelRoll();
				break;
			}
			default:{
				if(stage%2==0){
					MusicManager.instance.nextLoop ();
					showStageUpLabel ();
					MusicManager.instance.nextStageSfx ();
					nextStageDelta = 15f;
					
					sm.beginSpawnTunnels (4);
					sm.deactivateStrobo ();
					sm.deactivateLightParticles ();
				}else{
					MusicManager.instance.nextLoop ();
					showStageUpLabel ();
					MusicManager.instance.nextStageSfx ();
					nextStageDelta = 30f;
					sm.beginSpawnTunnels (4);
					extremeCam.barrelRoll();
					sm.activateStrobo ();
					sm.activateLightParticles();
				}
				break;
			}
			}
		}

	}

	/// <summary>
	/// If PlayerPrefs "ExpTutorial" equals 7, it is set to 2 and ExpTutorialScene is loaded.
	/// Otherwise the spawner is reset and the run starts again through prepareGame.
	/// </summary>
	public void retry(){
		blackScreen.alpha = 255;
		resultScreen.exitResults ();
		if (PlayerPrefs.GetInt ("ExpTutorial") == 7) {
			PlayerPrefs.SetInt("ExpTutorial",2);
			Application.LoadLevel("ExpTutorialScene");		
		} else {
			sm.reset ();
			prepareGame ();
		}
	}

	public void pauseGame(){
		// Pausing is ignored when nothing is playing or while the powers menu is open.
		if (!isPlay||inPowersMenu) {return;}
		energyIcon.returnToNormal ();
		isPlay = false;
		pauseScreen.SetActive (true);
		MusicManager.instance.pauseMusic ();
	}

	public void unPauseGame(){
		isPlay = true;
		pauseScreen.SetActive (false);
		MusicManager.instance.resumeMusic ();
		energyIcon.activateNormalParticles (true);
	}

	public void goToMainMenu(){
		StartCoroutine ("quit");
	}

	/// <summary>
	/// Fades the black sprite up by 0.1 every 0.2 s, roughly 2 s in total, before loading
	/// StartScene.
	/// </summary>
	IEnumerator quit(){
		blackScreen.alpha = 0;
		while(blackScreen.alpha<1){
			blackScreen.alpha += 0.1f;
			yield return new WaitForSeconds (0.2f);
		}
		blackScreen.alpha = 1;
		Application.LoadLevel ("StartScene");
	}

	#endregion

	#region ENERGY_METHODS

	public void playerIsHitByDeathTrigger(){
		// The isPlay check keeps a second trigger contact from calling die again after the run has
		// stopped.
		if (isPlay) {
			die();
		}
	}
	
	/// <summary>
	/// The penalty is 1 on stages 1–4, 2 on stages 5–8 and 3 beyond. The label shows the full
	/// penalty before energy is clamped at 0: with 1 energy at stage 9, it shows −3 and energy
	/// becomes 0.
	/// </summary>
	public void playerIsHitByEnemy(Vector3 hitPosition){
		MusicManager.instance.pDownSfx ();
		applyHitEffect ();
		int dE = 0;
		if (stage <= 4) {
			dE = -1;
		} else if (stage > 4 && stage <= 8) {
			dE = -2;
		} else if (stage > 8) {
			dE = -3;
		}
		energy = energy + dE;
		showPointsLabel (hitPosition, dE);
		if (energy < 0) {
			energy = 0;
		}
		updateEnergyLabel ();
	}

	private void updateEnergyLabel(){
		uiEnergy.text = energy.ToString ();
	}

	/// <summary>
	/// The base reward rises by 1 every two stages, from 2 up to 7 beyond stage 10, plus playerLv −
	/// 1. Stage 5 at level 3 gives 4 + 2 = 6. Energy has no upper clamp.
	/// </summary>
	public void playerGetsPowerUp(Vector3 hitPosition){
		MusicManager.instance.pUpSfx ();
		int dE = 0;
		if (stage <= 2) {
			dE = 2;
		} else if (stage > 2 && stage <= 4) {
			dE = 3;
		} else if (stage > 4 && stage <= 6) {
			dE = 4;
		} else if (stage > 6 && stage <= 8) {
			dE = 5;
		} else if (stage > 8 && stage <= 10) {
			dE = 6;
		} else if (stage > 10) {
			dE = 7;
		}
		dE = dE + (playerLv - 1);
		energy = energy + dE;
		showPointsLabel (hitPosition, dE);
		updateEnergyLabel ();
	}

	/// <summary>
	/// Builds a fresh UILabel object under uiRoot for each change. LabelScript receives the world
	/// hit position and the UI camera.
	/// </summary>
	private void showPointsLabel(Vector3 hitPos, int p){
		GameObject rootLabel = new GameObject ();
		UILabel label = rootLabel.AddComponent<UILabel> ();
		rootLabel.transform.parent = uiRoot.transform;
		label.trueTypeFont = font;
		LabelScript ls = rootLabel.AddComponent<LabelScript> ();
		ls.init (hitPos, label, p, uiCamera);
	}

	void applyHitEffect(){
		hitParticles.enableEmission = true;
		// Each hit schedules its own removal, so in a quick burst the first removal turns emission
		// off 0.5 s after the first hit.
		Invoke ("removeHitEffect", 0.5f);
	}

	void removeHitEffect(){
		hitParticles.enableEmission = false;
	}

	#endregion
	
	#region LOSE_METHODS

	/// <summary>
	/// The powers menu is closed first so that Time.timeScale returns to 1. StopAllCoroutines halts
	/// the countdown, the label slide and the camera moves on this component.
	/// </summary>
	void die(){
		if (inPowersMenu) {
			hidePowersMenu ();
		}
		StopAllCoroutines();
		stageUpLabel.enabled = false;
		isPlay = false;
		deathTrigger.SetActive (false);
		InputManager.activateGameControls (false);
		m.showPlayerArrows (false);
		MusicManager.instance.hitByTriggerSfx ();
		MusicManager.instance.applySlowEffect ();
		if (bulletTime) {
			bulletTime = false;
			MusicManager.instance.bulletResumeMusic();
		}

		int stageLimitForLastChance=3;
		if(gType==MazeManager.GameType.EXTREME){stageLimitForLastChance=2;}
		
		// A continue is offered after stage 3, or after stage 2 in EXTREME, and only once per run.
		// Affordability is checked when the player accepts; 80 s of play gives a price of 40.
		if (stage>stageLimitForLastChance && usedLastChance == false) {
			int lastChanceEnergy = (int) (LAST_CHANCE_DEFAULT_ENERGY_PERSTAGE*playTimer);
			usedLastChance=true;
			lastChanceScreen.SetActive(true);
			lCountDown.beginCountDown(this);
			lastChanceLabel.text = "CONTINUE FOR "+lastChanceEnergy+" ENERGY?";
		}else{
			// The run ends for good here, with the same steps as refuseLastChance.
			cameraMovements.stopMoving ();
			if(gType==MazeManager.GameType.EXTREME){
				missileManager.stopLaunching();
				extremeCam.stopMoving();
			}
			showAd();
			energyIcon.activateNormalParticles(false);
			resultScreen.showResult (playTimer, energy);
		}
	}

	public void useLastChance(){
		// The price is recomputed from the same playTimer, which has not moved since isPlay was
		// cleared. If it cannot be afforded, only the red particles show and the continue screen
		// stays open.
		int lastChanceEnergy = (int) (LAST_CHANCE_DEFAULT_ENERGY_PERSTAGE*playTimer);
		if (energy < lastChanceEnergy) {
			energyIcon.showRedParticlesForASecond();
		} else {
			// The price is taken from the run's energy, and the result is stored.
			energy = energy - lastChanceEnergy;
			PlayerPrefs.SetInt ("Energy", energy);
			updateEnergyLabel();
			MusicManager.instance.removeSlowEffect();
			lastChanceScreen.SetActive (false);
			// Starts lastChanceMoveCam on m by name. finishedLastChanceMoveCamera is the public
			// entry that then restores the trigger, controls and isPlay.
			m.StartCoroutine("lastChanceMoveCam");
		}
	}

	public void finishedLastChanceMoveCamera(){
		deathTrigger.SetActive (true);
		InputManager.activateGameControls (true);
		m.showPlayerArrows (true);
		isPlay=true;
	}


	public void refuseLastChance(){
		lastChanceScreen.SetActive (false);
		cameraMovements.stopMoving();
		if(gType==MazeManager.GameType.EXTREME){
			missileManager.stopLaunching();
			extremeCam.stopMoving();
		}
		showAd();
		resultScreen.showResult (playTimer, energy);
		energyIcon.activateNormalParticles (false);
	}

	#endregion

	#region ENERGY_SPENDING_METHODS

	/// <summary>
	/// In EXTREME, bullet time is bought without checking isPlay, and buying again resets
	/// bulletTimeTimer to a full 5 s. In the other modes the power needs active, non-tutorial play.
	/// </summary>
	public void autoMode(){
		if (gType == MazeManager.GameType.EXTREME) {
			if(energy<ENERGY_FOR_AUTO){
				energyIcon.showRedParticlesForASecond();
			}else{
				energy=energy-ENERGY_FOR_AUTO;
				updateEnergyLabel();
				bulletTime=true;
				bulletTimeTimer=0;
				MusicManager.instance.bulletStopMusic();
				MusicManager.instance.bulletTimeStartSfx();
				playedBulletTimeResumeFx=false;
			}
			return;
		}
		if (isPlay && gType != MazeManager.GameType.TUTORIAL) {
			if (energy < ENERGY_FOR_AUTO) {
				energyIcon.showRedParticlesForASecond();
			} else {
				energy = energy - ENERGY_FOR_AUTO;
				m.teleport();
				updateEnergyLabel ();
			}
		}
	}
		
	/// <summary>
	/// Same gating as autoMode: EXTREME skips the isPlay check, while the other modes refuse during
	/// the tutorial.
	/// </summary>
	public void showRightPath(){
		if (gType == MazeManager.GameType.EXTREME) {
			if (energy < ENERGY_FOR_PATH) {
				energyIcon.showRedParticlesForASecond();
			} else {
				energy = energy - ENERGY_FOR_PATH;
				updateEnergyLabel ();
				m.activateShield();
				MusicManager.instance.shieldSfx();
			}
			return;
		}


		if (isPlay && gType != MazeManager.GameType.TUTORIAL) {
			if (energy < ENERGY_FOR_PATH) {
				energyIcon.showRedParticlesForASecond();
			}	else {
					energy = energy - ENERGY_FOR_PATH;
					updateEnergyLabel ();
					m.showPath ();
			}
		}
	}

	public void explodeMaze(){
		if (isPlay ) {
			// In the tutorial, the first explosion attempt unblocks the player and schedules the
			// last panel 3 s later, whether or not energy suffices.
			if(gType==MazeManager.GameType.TUTORIAL){
				modoOscenoPerBloccareIlPlayer=false;
				Invoke("showLastTutorial",3f);
			}

			if (energy < ENERGY_FOR_EXPLOSION) {
				energyIcon.showRedParticlesForASecond();
			} else {
				energy = energy - ENERGY_FOR_EXPLOSION;
				m.explodeMaze ();
				updateEnergyLabel ();

			}
		}
	}

	#endregion

	#region POWERS_MENU_METHODS

	/// <summary>
	/// During the tutorial the menu opens only in the POWERSUSE phase.
	/// </summary>
	public void showPowersMenu(){
		if (gType != MazeManager.GameType.TUTORIAL) {
			StartCoroutine ("powersMenuPopUp");
		}else if(currentTutorialPhase==TutorialPhase.POWERSUSE){
			StartCoroutine ("powersMenuPopUp");
		}

	}

	/// <summary>
	/// Each frame grows the menu scale by 0.1 and lowers Time.timeScale by 0.1. After about nine
	/// frames the scale is 1 and time runs at roughly a tenth of normal speed until hidePowersMenu
	/// restores 1.
	/// </summary>
	private IEnumerator powersMenuPopUp(){
		inPowersMenu = true;
		powersMenu.SetActive (true);
			float scale=0.1f;
			while (scale < 1) {
						Time.timeScale = Time.timeScale - 0.1f;

						MusicManager.instance.powerMenuSlowMo(0.05f);

						scale = scale + 0.1f;
						powersMenu.transform.localScale = new Vector3 (scale, scale, scale);
						yield return null;
				}
			scale = 1;
			powersMenu.transform.localScale = new Vector3 (scale, scale, scale);
		



	}

	/// <summary>
	/// Stops a pop-up still in progress before resetting scale, time scale and music, so that the
	/// coroutine cannot keep lowering timeScale.
	/// </summary>
	public void hidePowersMenu(){
		StopCoroutine ("powersMenuPopUp");
		powersMenu.transform.localScale = new Vector3 (1f, 1f, 1f);
		powersMenu.SetActive (false);
		Time.timeScale = 1.0f;
		MusicManager.instance.removePowerMenuSlowMo ();
		inPowersMenu = false;
	}

	#endregion

	#region STAGE_METHODS

	public void showStageUpLabel(){
		StartCoroutine ("showStageUpLabelCoroutine");
	}

	/// <summary>
	/// Slides the label from x −450 to 450. Left of −2 the speed is |x|/60, which slows it toward
	/// the centre (7.5 at −450). Past that point it speeds up by 0.15 each frame until it leaves on
	/// the right.
	/// </summary>
	private IEnumerator showStageUpLabelCoroutine(){
		stageUpLabel.enabled = true;
		stageUpLabel.transform.localPosition=new Vector3(-450,0,0);
		while (stageUpLabel.transform.localPosition.x < 450) {
			if(stageUpLabel.transform.localPosition.x<-2){
				stageUpLabelSpeed=Mathf.Abs((stageUpLabel.transform.localPosition.x/60));
			}else{
				stageUpLabelSpeed=stageUpLabelSpeed+0.15f;
			}
			stageUpLabel.transform.Translate(Vector3.right*Time.deltaTime*stageUpLabelSpeed);
			yield return null;
		}
		stageUpLabel.enabled = false;
		stageUpLabel.transform.localPosition=new Vector3(-450,0,0);
	}

	private void moveLocalCameraToPerspectivePosition(){
		StartCoroutine ("moveCamToPerspective");
		StartCoroutine ("rotateCamToPerspective");
	}

	/// <summary>
	/// MoveTowards reaches the target exactly, at 2 units per second, so the equality test ends the
	/// loop.
	/// </summary>
	IEnumerator moveCamToPerspective(){
		while (camLocalTransform.localPosition != localCamHyperPositionPrespective) {
			camLocalTransform.localPosition=Vector3.MoveTowards(camLocalTransform.localPosition, localCamHyperPositionPrespective, Time.deltaTime*2);
			yield return null;
		}
			camLocalTransform.localPosition = localCamHyperPositionPrespective;
	}

	/// <summary>
	/// Pitches the camera back at 5° per second until the local x angle drops to 48, which takes
	/// about 8.4 s from 90. Only after that is the death trigger moved to z 44.5.
	/// </summary>
	IEnumerator rotateCamToPerspective(){
		while (camLocalTransform.localEulerAngles.x>localCamHyperRotationPrespective.x) {
			camLocalTransform.Rotate(Vector3.left*Time.deltaTime*5);
			yield return null;
		}
		camLocalTransform.localEulerAngles = localCamHyperRotationPrespective;
		deathTrigger.transform.localPosition = new Vector3 (0f, -60f, 44.5f);
	}


	#endregion

	#region PUBLIC_METHODS

	/// <summary>
	/// Formats as minutes:seconds:hundredths, so 75.5 gives "01:15:50". Minutes above 99 print more
	/// than two digits.
	/// </summary>
	public static string formatTime(float time){
		int intTime = (int)time % 60;
		int minute = (int)(time / 60);
		int hundreth = (int)((time - (int)time) * 100f);
		
		return string.Format ("{0:D2}:{1:D2}:{2:D2}", minute, intTime, hundreth);
	}

	public int getEnergy(){
		return energy;
	}

	/// <summary>
	/// Lets other scripts replace the run's energy and refresh the label. Nothing is saved here.
	/// </summary>
	public void setEnergy(int e){
		energy = e;
		updateEnergyLabel ();
	}

	public int getStage(){
		return stage;
	}

	public float getPlayTime(){
		return playTimer;
	}

	public MazeManager.GameType getCurrentGameType(){
		return gType;
	}

	/// <summary>
	/// Unless PlayerPrefs "Pro" equals 7, ShowAds toggles on each run ending, so an interstitial is
	/// shown on the first ending after scene start and on every second one after that.
	/// </summary>
	private void showAd(){
		if (PlayerPrefs.GetInt ("Pro") != 7) {
			if (PlayerPrefs.GetInt ("ShowAds") == 0) {
				Chartboost.showInterstitial (CBLocation.Default);
				PlayerPrefs.SetInt ("ShowAds", 1);
			} else {
				PlayerPrefs.SetInt ("ShowAds", 0);
			}
		}
		
	}

	#endregion

	#region TUTORIAL_METHODS

	/// <summary>
	/// Places the end marker at the maze's tutorial end cell, stops play and opens the movement
	/// panel. Every panel is reparented under uiRoot, and its local scale is reset to 1 because
	/// reparenting keeps the world scale.
	/// </summary>
	private void showMovementsTutorial(){
		currentTutorialPhase = TutorialPhase.MOVE;
		Instantiate (tutorialEndPrefab, m.getTutorialEndCellPosition (), Quaternion.identity);
		isPlay = false;
		energyIcon.activateNormalParticles (false);
		GameObject tutorialObject= Instantiate (tutorialMovementsPrefab) as GameObject;
		tutorialObject.GetComponent<TutorialTouchScript>().init(this);
		tutorialObject.transform.parent = uiRoot.transform;
		tutorialObject.transform.localScale = new Vector3 (1f, 1f, 1f);
	}

	public void showPupTutorial(){
		currentTutorialPhase = TutorialPhase.PUP;
		InputManager.activateGameControls (false);
		energyIcon.activateNormalParticles (false);
		GameObject tutorialObject= Instantiate (tutorialPupsPrefab) as GameObject;
		tutorialObject.GetComponent<TutorialTouchScript>().init(this);
		tutorialObject.transform.parent = uiRoot.transform;
		tutorialObject.transform.localScale = new Vector3 (1f, 1f, 1f);
	}
	
	public void showPowersMenuTutorial(){
		currentTutorialPhase = TutorialPhase.POWERSMENU;
		energyIcon.activateNormalParticles (false);
		GameObject tutorialObject = Instantiate (tutorialPowersMenuPrefab) as GameObject;
		tutorialObject.GetComponent<TutorialTouchScript>().init(this);
		tutorialObject.transform.parent = uiRoot.transform;
		tutorialObject.transform.localScale = new Vector3 (1f, 1f, 1f);
	}

	public void showPowersUseTutorial(){
		currentTutorialPhase = TutorialPhase.POWERSUSE;
		isPlay = false;
		energyIcon.activateNormalParticles (false);
		GameObject tutorialObject = Instantiate (tutorialPowersUsePrefab) as GameObject;
		tutorialObject.GetComponent<TutorialTouchScript>().init(this);
		tutorialObject.transform.parent = uiRoot.transform;
		tutorialObject.transform.localScale = new Vector3 (1f, 1f, 1f);
	}

	public void showLastTutorial(){
		currentTutorialPhase = TutorialPhase.LAST;
		tutorialTips.SetActive(false);
		isPlay = false;
		energyIcon.activateNormalParticles (false);
		GameObject tutorialObject = Instantiate (tutorialLastPrefab) as GameObject;
		tutorialObject.GetComponent<TutorialTouchScript>().init(this);
		tutorialObject.transform.parent = uiRoot.transform;
		tutorialObject.transform.localScale = new Vector3 (1f, 1f, 1f);
	}

	/// <summary>
	/// Advances the tutorial from the current phase. MOVE resumes play until the end marker is
	/// touched, which leads through the PUP, POWERSMENU and POWERSUSE panels. POWERSUSE resumes
	/// play, blocked, until an explosion. LAST then sets PlayerPrefs "Tutorial" to 7 and reloads
	/// GameScene, so Start runs the saved mode.
	/// </summary>
	public void returnFromTutorial(){
	
		energyIcon.activateNormalParticles (true);
		//case move
		if (currentTutorialPhase == TutorialPhase.MOVE) {
			m.beginSpawn ();
			tutorialTips.SetActive(true);
			tutorialTips.GetComponentInChildren<UILabel>().text="REACH THE YELLOW OBJECT";
			blackScreen.alpha = 0;
			isPlay=true;
		//case pup
		} else if(currentTutorialPhase==TutorialPhase.PUP) {
			showPowersMenuTutorial();
		//case menu
		} else if (currentTutorialPhase==TutorialPhase.POWERSMENU) {
			showPowersUseTutorial();

		//case power use
		} else if (currentTutorialPhase==TutorialPhase.POWERSUSE) {
			tutorialTips.SetActive(true);
			InputManager.activateGameControls(true);
			scritta1_tutorialTip_powers();
			modoOscenoPerBloccareIlPlayer=true;
			isPlay=true;
			
		//case last
		} else if (currentTutorialPhase==TutorialPhase.LAST) {
			energyIcon.activateNormalParticles(false);
			blackScreen.alpha=1;
			PlayerPrefs.SetInt ("Tutorial", 7);
			MusicManager.instance.pauseMusic ();
			Application.LoadLevel ("GameScene");
		}
	}


	/// <summary>
	/// Three tips cycle every 4, 5 and 6 s. The loop stops at the next step once showLastTutorial
	/// hides tutorialTips.
	/// </summary>
	private void scritta1_tutorialTip_powers(){
		if (tutorialTips.activeSelf) {
			tutorialTips.GetComponentInChildren<UILabel>().text="USE THE RED POWER";
			Invoke ("scritta2_tutorialTip_powers", 4f);
		}
	}

	private void scritta2_tutorialTip_powers(){
		if(tutorialTips.activeSelf){
			tutorialTips.GetComponentInChildren<UILabel>().text="TOUCH AND HOLD THE SCREEN TO SHOW POWERS MENU";
			Invoke ("scritta3_tutorialTip_powers", 5f);
		}
	}
	
	private void scritta3_tutorialTip_powers(){
		if(tutorialTips.activeSelf){
			tutorialTips.GetComponentInChildren<UILabel>().text="WHILE HOLDING DRAG YOUR FINGER ON THE POWER ICON AND RELEASE IT";
			Invoke ("scritta1_tutorialTip_powers", 6f);
		}
	}

	/// <summary>
	/// Only the MOVE phase reacts, so later touches of the marker are ignored.
	/// </summary>
	public void playerTouchedTutorialEnd(){
		if (currentTutorialPhase == TutorialPhase.MOVE) {
			tutorialTips.SetActive(false);
			MusicManager.instance.pUpSfx();
			showPupTutorial ();
		}
	}

	#endregion

	#region TEMP METHODS

	public void startMovingCamera(){
		cameraMovements.startMoving();
	}

	public void stopMovingCamera(){
		cameraMovements.returnToInitialPosition();
	}

	public void moveCamToP(){
		moveLocalCameraToPerspectivePosition();
	}

	/// <summary>
	/// Always applies the HYPER stage-1 camera pose, whatever the current mode.
	/// </summary>
	public void reset(){
		mainCameraTransform.position = mainCameraPlayPosition;
		camLocalTransform.localPosition = localCamHyperPosition;
		camLocalTransform.localEulerAngles = localCamHyperRotation;
	}

	/// <summary>
	/// Forces a stage change without waiting for nextStageTimer, which keeps counting from its
	/// current value.
	/// </summary>
	public void next(){
		goToNextStage();
	}
	#endregion
}
