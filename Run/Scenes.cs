// The start's scene builders: every object, component and scene field that the game's scripts look up
// or use, under the names they use; no art, only blank placeholders. Prefabs wait under an inactive
// "Prefabs" holder, so they neither update nor are found.
using System;
using UnityEngine;

/// <summary>
/// Builds every scene in code. NewAssets makes the four shared materials. Each public builder
/// starts with NewScene, which replaces the prefab holder and makes a new UI root, and then creates
/// the objects and components the scene's scripts use and fills those scripts' fields with them.
/// The helpers return what they made or changed, so calls nest, as in At(Label(...)). Make puts a
/// child on its parent's origin, so positions given later are offsets from the parent. NewAssets
/// must run before any builder, since the builders hand its materials to renderers and scripts.
/// </summary>
public static class Scenes {
	// Assets shared by the scenes, as a project's materials are; new on every Program.Start.
	static Material mainMat, playerMat, mazeMat, lineMat;
	/// <summary>
	/// Null until the first NewScene; Make takes a null parent as none, so a Prefab made that early
	/// would be a visible root object.
	/// </summary>
	static GameObject prefabs;

	/// <summary>
	/// Calling this again makes four new materials; objects already built keep the ones they were
	/// given.
	/// </summary>
	public static void NewAssets() {
		mainMat = new Material(); mainMat.name = "mainMat";
		playerMat = new Material(); playerMat.name = "playerMat";
		mazeMat = new Material(); mazeMat.name = "mazeMat";
		lineMat = new Material(); lineMat.name = "lineMat";
	}

	// ---------------------------------------------------------------- helpers

	static GameObject Make(string name, GameObject parent, params Type[] comps) {
		GameObject go = new GameObject(name);
		// Only a child's pose is reset; a root object keeps the pose a new GameObject starts with.
		if (parent != null) {
			// The parent is set first so that the local values below are relative to it: the child
			// lands on the parent's origin whatever the parent's own position, rotation or scale.
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
		// Components are added in the order listed; with none listed, the object has only its
		// transform.
		foreach (Type t in comps) go.AddComponent(t);
		return go;
	}

	static GameObject At(GameObject go, float x, float y, float z = 0f) {
		// The position is local: for a child it overwrites Make's zero, and for a root object it
		// is a world position. z defaults to 0, so UI calls pass only x and y.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Off(GameObject go) { go.SetActive(false); return go; }

	static GameObject Label(string name, GameObject parent, string text, float x = 0f, float y = 0f) {
		// With x and y left at 0 the label sits on its parent's origin, as freeEnergyLabel does on
		// its button.
		GameObject go = At(Make(name, parent, typeof(UILabel)), x, y);
		go.GetComponent<UILabel>().text = text;
		return go;
	}

	// A tappable UI object; its caption, if any, is a label on the object itself.
	static GameObject Button(string name, GameObject parent, string caption, float x, float y) {
		GameObject go = At(Make(name, parent, typeof(UISprite)), x, y);
		// A null caption leaves a bare sprite with no UILabel, as for resultScreenBg, the power
		// squares and the secret debug button.
		if (caption != null) go.AddComponent<UILabel>().text = caption;
		return go;
	}

	static GameObject Mesh(string name, GameObject parent, Material mat, params Type[] comps) {
		GameObject go = Make(name, parent, comps);
		// The renderer gets the shared material object itself, so every mesh given mainMat, for
		// example, shows a change made to it.
		go.AddComponent<Renderer>().material = mat;
		return go;
	}

	static Collider Box(GameObject go, float x, float y, float z) {
		// The collider is returned, not the object, so that a caller can disable it at once, as
		// the maze walls do.
		Collider c = go.AddComponent<Collider>();
		c.size = new Vector3(x, y, z);
		return c;
	}

	/// <summary>
	/// Objects made here sit under the inactive holder, so their behaviours are neither started nor
	/// updated while they stay there.
	/// </summary>
	static GameObject Prefab(string name, params Type[] comps) { return Make(name, prefabs, comps); }

	static GameObject Particles(string name, GameObject parent) { return Make(name, parent, typeof(ParticleSystem)); }

	static AudioClip Clip(string name) { AudioClip c = new AudioClip(); c.name = name; return c; }

	static T Get<T>(GameObject go) where T : Component { return go.GetComponent<T>(); }

	// Every scene begins with the prefab holder and NGUI's root, scaled so that one unit is one
	// screen pixel under its orthographic camera.
	static GameObject NewScene() {
		prefabs = Off(Make("Prefabs", null));
		GameObject root = Make("UI Root", null);
		// With a 1920-pixel-high screen the scale is 2/1920, so a label at y 650 sits about 0.68
		// world units above centre. The camera below, with orthographicSize 1, shows 2 world
		// units, which is exactly 1920 root units. A zero Screen.height would make the scale
		// infinite.
		root.transform.localScale = Vector3.one * (2f / Screen.height);
		GameObject cam = Make("uiCamera", root, typeof(Camera), typeof(UICamera));
		Get<Camera>(cam).orthographicSize = 1f;
		return root;
	}

	// The store connector with its pro menu and connecting screen, all hidden at first.
	static void ProMenu(GameObject ui) {
		// The connector is a root object outside the UI, while its menu, background and label are
		// children of the given root; each builder that calls this gets a connector of its own.
		iTunesConnectorScript it = Make("iTunesConnector", null, typeof(iTunesConnectorScript)).GetComponent<iTunesConnectorScript>();
		// The chained assignment stores the hidden panel in the connector's field and keeps it in
		// menu for the children below.
		GameObject menu = it.buyProMenuObject = Off(Make("buyProMenuObject", ui, typeof(UIPanel)));
		Label("buyProTitle", menu, "GO PRO: EXPERIENCE, LEVELS AND NO ADS", 0, 300);
		it.proPriceObject = Label("proPriceObject", menu, "", 0, 150);
		it.buyProUnlockButtonObject = Button("buyProUnlockButtonObject", menu, "BUY", 0, 0);
		it.buyProReturnButtonObject = Button("buyProReturnButtonObject", menu, "BACK", 0, -200);
		// The background and the connecting label are children of the UI root, not of the menu, so
		// showing the menu leaves them hidden.
		it.blackBg = Off(Make("blackBg", ui, typeof(UISprite)));
		it.connectToItunesLabel = Off(Label("connectToItunesLabel", ui, ""));
	}

	// ---------------------------------------------------------------- StartScene

	public static void StartScene() {
		// StartMenuScript receives, through its fields, the level labels, menus, buttons, four
		// clips and two materials made below; the 3D dressing at the end is made of root objects.
		GameObject ui = NewScene();
		Make("BlackScreen", ui, typeof(UIPanel));
		Make("MusicManager", null, typeof(MusicManager));
		ProMenu(ui);
		Make("googleSignIn", null, typeof(GoogleSignIn));

		// AudioSource is listed before StartMenuScript, so it is already on the object when the
		// script is added.
		StartMenuScript s = Make("StartMenu", null, typeof(AudioSource), typeof(StartMenuScript)).GetComponent<StartMenuScript>();
		Make("title", ui, typeof(SpriteRenderer), typeof(TitleLerpColor));
		At(Label("titleText", ui, "MAZE ARCADE"), 0, 650).AddComponent<VibratingTextScript>();
		GameObject[] p = new GameObject[6];
		// For i = 0 this makes p1 captioned LV 1, and so on up to p6 with LV 6; all six are hidden
		// and stacked on one spot, 450 above centre.
		for (int i = 0; i < 6; i++) p[i] = Off(Label("p" + (i + 1), ui, "LV " + (i + 1), 0, 450));
		s.p1 = p[0]; s.p2 = p[1]; s.p3 = p[2]; s.p4 = p[3]; s.p5 = p[4]; s.p6 = p[5];
		s.dailyGiftObject = Make("dailyGiftObject", ui);
		Label("dailyGiftLabel", s.dailyGiftObject, "", 600, 800);

		// The main buttons form one column 150 apart, from PLAY at 150 down to the store button at
		// -600.
		s.playMenuButton = Button("playMenuButton", ui, "PLAY", 0, 150);
		s.optionsMenuButton = Button("optionsMenuButton", ui, "OPTIONS", 0, 0);
		s.proMenuButton = Button("proMenuButton", ui, "GO PRO", 0, -150);
		// The leaderboard button is kept only by its OpenGameCenter component; StartMenuScript has
		// no field for it.
		Button("leaderboardButton", ui, "LEADERBOARD", 0, -300).AddComponent<OpenGameCenter>();
		s.otherGamesButton = Button("otherGamesButton", ui, "", 0, -450);
		s.otherGamesButton.AddComponent<MysteriousScript>();
		s.getOnAppStoreButton = Button("getOnAppStoreButton", ui, "GET IT ON THE STORE", 0, -600);
		// Captionless, at (-480, 900); its SecretDebugScript gets the hidden debug panel, which
		// carries StartSceneDebug.
		SecretDebugScript secret = Button("secretDebugButton", ui, null, -480, 900).AddComponent<SecretDebugScript>();
		secret.debugObject = Off(Make("debugPanel", ui, typeof(StartSceneDebug)));
		// The debug panel gets the very GO PRO button object that StartMenuScript holds, not a
		// second one.
		Get<StartSceneDebug>(secret.debugObject).proButton = s.proMenuButton;

		// Both submenus start hidden and own their buttons as children, so showing or hiding a
		// panel does the same to all of its buttons.
		GameObject options = s.optionsMenu = Off(Make("optionsMenu", ui, typeof(UIPanel)));
		s.tutorialButton = Button("tutorialButton", options, "TUTORIAL", 0, 300);
		s.getMusicButton = Button("getMusicButton", options, "GET THE MUSIC", 0, 150);
		s.restorePurchaseButton = Button("restorePurchaseButton", options, "RESTORE PURCHASE", 0, 0);
		s.backFromOptionsMenuButton = Button("backFromOptionsMenuButton", options, "BACK", 0, -300);

		GameObject play = s.playMenu = Off(Make("playMenu", ui, typeof(UIPanel)));
		s.hyperModeButton = Button("hyperModeButton", play, "HYPER", 0, 300);
		s.minimalModeButton = Button("minimalModeButton", play, "MINIMAL", 0, 150);
		// Each locked button lies exactly on its unlocked twin (y 150 for minimal, 0 for extreme)
		// and starts hidden, while the twin starts shown.
		s.lockedMinimalButton = Off(Button("lockedMinimalButton", play, "MINIMAL (LOCKED)", 0, 150));
		// Both hint labels are named l2 and sit 50 below their button; only the parent button
		// tells them apart.
		Label("l2", s.lockedMinimalButton, "SURVIVE 60 SECONDS IN HYPER MODE TO UNLOCK", 0, -50);
		s.extremeModeButton = Button("extremeModeButton", play, "EXTREME", 0, 0);
		s.lockedExtremeButton = Off(Button("lockedExtremeButton", play, "EXTREME (LOCKED)", 0, 0));
		Label("l2", s.lockedExtremeButton, "SURVIVE 120 SECONDS IN HYPER MODE TO UNLOCK", 0, -50);
		s.backFromPlayMenuButton = Button("backFromPlayMenuButton", play, "BACK", 0, -300);

		s.titleAudioClip = Clip("title"); s.hyperAudioClip = Clip("hyper");
		s.minimalAudioClip = Clip("minimal"); s.extremeAudioClip = Clip("extreme");
		s.mainMat = mainMat; s.playerMat = playerMat;

		// The menu's 3D dressing.
		Rotate rotate = Mesh("rotatingCube", null, mainMat, typeof(Rotate)).GetComponent<Rotate>();
		rotate.speed = 30; rotate.up = true;
		// sphere1 to sphere3 lie in poly's horizontal plane, at distances of 10, about 9.4 and
		// about 9.4 from its origin, and vertex sits 12 straight above it.
		polyscript poly = Make("poly", null, typeof(polyscript)).GetComponent<polyscript>();
		poly.mat = lineMat;
		poly.sphere1 = At(Mesh("sphere1", poly.gameObject, mainMat), 10, 0, 0);
		poly.sphere2 = At(Mesh("sphere2", poly.gameObject, mainMat), -5, 0, 8);
		poly.sphere3 = At(Mesh("sphere3", poly.gameObject, mainMat), -5, 0, -8);
		poly.vertex = At(Mesh("vertex", poly.gameObject, mainMat), 0, 12, 0);
		// The background uses the shared main material, so a texture offset set on that material
		// shows on every mesh that uses mainMat.
		Mesh("background", null, mainMat, typeof(texture_offset)).GetComponent<texture_offset>().speed = 0.05f;
		LineScript line = Make("line", null, typeof(LineRenderer), typeof(LineScript)).GetComponent<LineScript>();
		line.innerLineObject = Make("innerLine", line.gameObject, typeof(LineRenderer));
		GameObject front = Make("frontParticles", null, typeof(ParticelleInPrimoPiano));
		Mesh("particles0", front, lineMat, typeof(ParticleSystem));
		Mesh("particles1", front, lineMat, typeof(ParticleSystem));
	}

	// ---------------------------------------------------------------- ExpTutorialScene

	public static void ExpTutorialScene() {
		GameObject ui = NewScene();
		ProMenu(ui);
		Label("expTutorialLabel", ui, "PRO PLAYERS EARN EXPERIENCE: LEVEL UP FOR ENERGY", 0, 400);
		TutorialExpTouchScript t = Make("expTutorial", ui, typeof(TutorialExpTouchScript)).GetComponent<TutorialExpTouchScript>();
		t.continueButton = Button("continueButton", ui, "CONTINUE", 0, -300);
		t.goProButton = Button("goProButton", ui, "GO PRO", 0, -100);
		t.mainMat = mainMat; t.playerMat = playerMat;
	}

	// ---------------------------------------------------------------- GameScene

	public static void GameScene() {
		// Objects kept in locals below, such as buttons, the hit effect, the tutorial prefabs and
		// the debug panel, are handed to GameManagerScript and InputManager only at the end.
		GameObject ui = NewScene();

		// UI whose own Start must come before GameManagerScript's, which hides some of them.
		Make("BlackScreen", ui, typeof(UISprite));
		Label("countDown", ui, "", 0, 200);
		GameObject pause = Make("PauseScreen", ui, typeof(UIPanel));
		Label("pauseLabel", pause, "PAUSE", 0, 300);
		GameObject resume = Button("resumeButton", pause, "RESUME", 0, 0);
		GameObject quit = Button("quitButton", pause, "QUIT", 0, -200);
		GameObject last = Make("lastChanceMenu", ui, typeof(UIPanel));
		Label("continueLabel", last, "", 0, 300);
		Label("LastCountDown", last, "", 0, 150).AddComponent<LastChanceCountdown>();
		GameObject lastYes = Button("lastChanceButton", last, "YES", -200, -100);
		GameObject lastNo = Button("returnFromLastChanceMenuButton", last, "NO", 200, -100);
		EnergyIcon energy = Label("energy", ui, "", 400, 880).AddComponent<EnergyIcon>();
		energy.normalParticles = Particles("normalParticles", energy.gameObject);
		energy.redParticles = Particles("redParticles", energy.gameObject);
		Label("playTime", ui, "", -350, 880);
		Label("nextStage", ui, "NEXT STAGE", -450, 0);

		// AudioSource comes before ResultScreenScript in the list, so it is already on the object
		// when the script is added.
		ResultScreenScript rs = Make("resultScreen", ui, typeof(UIPanel), typeof(AudioSource), typeof(ResultScreenScript)).GetComponent<ResultScreenScript>();
		GameObject r = rs.gameObject;
		rs.resultScreenBg = Button("resultScreenBg", r, null, 0, 0);
		rs.gameModeLabel = Label("gameModeLabel", r, "", 0, 700);
		rs.timeObject = Label("time", r, "", 0, 550);
		rs.oldRecordObject = Label("oldRecord", r, "", 0, 450);
		rs.newRecordObject = Label("newRecord", r, "NEW RECORD!", 0, 380);
		rs.gainedPointsObject = Label("gainedPoints", r, "", 0, 300);
		rs.totalPointsObject = Label("totalPoints", r, "", 0, 230);
		rs.lvUpObject = Label("lvUp", r, "LEVEL UP!", 0, 160);
		// bonusPerLvUp is a child of the level-up label, 60 below it, so hiding lvUp hides the
		// bonus as well.
		rs.bonusPerLvUpObject = Label("bonusPerLvUp", rs.lvUpObject, "", 0, -60);
		rs.messageLabelObject = Label("message", r, "", 0, 30);
		// The retry, menu, share and pro objects sit under resultSubMenu, which shows or hides
		// them as a group.
		GameObject sub = rs.resultSubMenu = Make("resultSubMenu", r);
		GameObject retry = Button("retryButton", sub, "RETRY", 0, -100);
		GameObject toMenu = Button("returnToMenuButton", sub, "MENU", 0, -250);
		rs.shareFbButton = Button("shareFbButton", sub, "SHARE", -250, -400);
		rs.shareTwButton = Button("shareTwButton", sub, "TWEET", 250, -400);
		// Outside the sub menu: found active by initialize, shown on its own by adsPolling.
		rs.freeEnergyButton = Button("freeEnergyButton", r, null, 0, -550);
		Label("freeEnergyLabel", rs.freeEnergyButton, "Free ENERGY   ");
		Make("getEnergyCanvas", rs.freeEnergyButton, typeof(UISprite));
		// unlockPro is a label in the sub menu, with its GO PRO button 100 below it, so both come
		// and go with the sub menu.
		rs.unlockProObject = Label("unlockPro", sub, "GO PRO TO EARN EXPERIENCE", 0, -700);
		rs.goProButton = Button("goProButton", rs.unlockProObject, "GO PRO", 0, -100);
		rs.webRetryObject = Off(Make("webRetryObject", r));
		rs.getOnAppStoreObject = Off(Make("getOnAppStoreObject", r));
		rs.retrySubTextForWeb = Off(Make("retrySubTextForWeb", r));
		rs.blipSfx = Clip("blip"); rs.lvUpSfx = Clip("lvUp");

		// Hit areas of the powers: InputManager takes each sprite's centre as its top-left corner
		// and its height as its size; these 200-pixel squares lie apart, above the screen's centre.
		GameObject powers = Make("powersMenu", ui);
		GameObject[] power = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// For i = 0, 1 and 2 the buttons are named 0, 1 and 2 and sit at x -350, -100 and 150,
			// all at y 400; at 200 wide, neighbours are 50 apart.
			power[i] = Button(i.ToString(), powers, null, -350 + 250 * i, 400);
			UISprite ps = Get<UISprite>(power[i]);
			ps.spriteName = "power" + i; ps.width = 200; ps.height = 200;
		}
		GameObject pauseButton = Button("pauseButton", ui, "II", 450, 800);
		// The tips and debug panels start hidden; the debug panel's buttons are added at the end,
		// once GameManagerScript exists.
		GameObject tips = Off(Make("tutorialTips", ui, typeof(UIPanel)));
		Label("tutorialTipsLabel", tips, "", 0, -700);
		GameObject debug = Off(Make("debugPanel", ui, typeof(UIPanel)));
		ProMenu(ui);

		// The maze: a section of 8 x 5 cells of 6 units, walls of the shared maze material.
		GameObject cell = Prefab("cell", typeof(aCell));
		// The rows of wp follow this order; each row holds the x offset, the z offset, then the
		// box's x and z size.
		string[] walls = { "North", "South", "East", "West" };
		// For a 6-unit cell, North is at z 3 and South at z -3 with a 6 by 0.5 footprint, and East
		// is at x 3 and West at x -3 with 0.5 by 6, so the walls frame the cell's edges.
		float[,] wp = { { 0, 3, 6, 0.5f }, { 0, -3, 6, 0.5f }, { 3, 0, 0.5f, 6 }, { -3, 0, 0.5f, 6 } };
		for (int i = 0; i < 4; i++) {
			// Walls stand 1.5 up, half their box height of 3, so their boxes rest on y 0.
			GameObject w = At(Mesh(walls[i], cell, mazeMat, typeof(Rigidbody)), wp[i, 0], 1.5f, wp[i, 1]);
			w.tag = "maze";
			// The wall colliders start disabled, so trigger checks and OverlapSphere skip them
			// until they are enabled.
			Box(w, wp[i, 2], 3, wp[i, 3]).enabled = false;
		}
		// The enemy and power-up prefabs are identical 2-unit boxes on the main material; only
		// their tags tell them apart.
		GameObject enemy = Mesh("enemy", prefabs, mainMat); enemy.tag = "Enemy"; Box(enemy, 2, 2, 2);
		GameObject pUp = Mesh("powerUp", prefabs, mainMat); pUp.tag = "PowerUp"; Box(pUp, 2, 2, 2);
		MyMaze section = Prefab("mazeSection", typeof(MyMaze)).GetComponent<MyMaze>();
		// The section, holding these three prefabs, is itself the prefab handed to MazeManager
		// below.
		section.cellPrefab = cell; section.enemyPrefab = enemy; section.pUpPrefab = pUp;

		// The player is a root 2-unit box with four arrow meshes 4 units out along x and z and a
		// shield mesh at its centre.
		PlayerTriggerScript player = Mesh("player", null, playerMat, typeof(PlayerTriggerScript)).GetComponent<PlayerTriggerScript>();
		Box(player.gameObject, 2, 2, 2);
		player.enemyEffectPrefab = Particles("enemyEffect", prefabs);
		player.pUpEffectPrefab = Particles("pUpEffect", prefabs);
		At(Mesh("ArrowNorth", player.gameObject, playerMat), 0, 0, 4);
		At(Mesh("ArrowEast", player.gameObject, playerMat), 4, 0, 0);
		At(Mesh("ArrowSouth", player.gameObject, playerMat), 0, 0, -4);
		At(Mesh("ArrowWest", player.gameObject, playerMat), -4, 0, 0);
		Mesh("Shield", player.gameObject, lineMat);
		GameObject rightLine = Make("rightLine", null, typeof(RightLineScript));
		Particles("rParticles", rightLine);
		MazeManager mm = Make("MazeManager", null, typeof(MazeManager)).GetComponent<MazeManager>();
		// rightLine is a root object with one particle child.
		mm.mazePrefab = section.gameObject; mm.player = player.gameObject; mm.rightLine = rightLine;

		// The scenery.
		SpawnManager sm = Make("SpawnManager", null, typeof(SpawnManager)).GetComponent<SpawnManager>();
		// The particles, laser and strobo are live children of SpawnManager, while the five
		// tunnels and three floating objects are prefabs under the holder.
		sm.tunnelParticles = Particles("tunnelParticles", sm.gameObject);
		sm.chaosParticles = Particles("chaosParticles", sm.gameObject);
		sm.lightParticles = Particles("lightParticles", sm.gameObject);
		sm.laser = Make("laser", sm.gameObject, typeof(LineRenderer));
		sm.strobo = Mesh("strobo", sm.gameObject, lineMat);
		sm.tunnelPrefabs = new GameObject[5];
		// tunnel0 to tunnel4 use the maze material, the same object the walls use and
		// sm.mazeMaterial holds.
		for (int i = 0; i < 5; i++) sm.tunnelPrefabs[i] = Mesh("tunnel" + i, prefabs, mazeMat);
		sm.objectPrefabs = new GameObject[3];
		for (int i = 0; i < 3; i++) sm.objectPrefabs[i] = Mesh("floatingObject" + i, prefabs, mainMat);
		sm.mazeMaterial = mazeMat;

		// The camera rig: its first child holds the view; the missiles start ahead of it.
		GameObject rig = At(Make("MainCamera", null), 21, 60, -20);
		// The view is the rig's first child, on the rig's origin, because it is made right after
		// the rig.
		GameObject view = Make("Camera", rig, typeof(Camera), typeof(CameraMovements), typeof(ExtremeCamera));
		// Tagged MainCamera so that Camera.main finds it; an orthographicSize of 45 makes the view
		// 90 units high.
		view.tag = "MainCamera";
		Get<Camera>(view).orthographicSize = 45f;
		// In rig space the missile manager is 30 below and 60 behind the view, at world (21, 30,
		// -80) while the rig is unrotated and unscaled.
		MissileManager missiles = At(Make("MissileManager", rig, typeof(MissileManager)), 0, -30, -60).GetComponent<MissileManager>();
		MissileScript missile = Make("missile", prefabs, typeof(Renderer), typeof(TrailRenderer), typeof(MissileScript)).GetComponent<MissileScript>();
		missile.targetEffectPrefab = Mesh("missileTarget", prefabs, lineMat);
		missile.explodeEffect = Particles("missileExplosion", prefabs);
		missiles.missilePrefab = missile.gameObject;
		Make("MusicManager", null, typeof(MusicManager));
		GameObject hit = Particles("hitEffect", null);

		// The tutorial's screens, each with its continue button and hand or circle.
		GameObject[] tut = new GameObject[5];
		string[] tutText = {
			"", "COLLECT POWER-UPS FOR ENERGY, AVOID THE ENEMIES",
			"TOUCH AND HOLD THE SCREEN TO OPEN THE POWERS MENU",
			"DRAG YOUR FINGER ON A POWER AND RELEASE IT TO USE IT",
			"DON'T LET THE CAMERA CATCH YOU: KEEP MOVING!" };
		// tutorial0 to tutorial4 are prefabs under the holder, each with a CONTINUE button 700
		// below centre and its text 500 above; tutorial0's text is empty.
		for (int i = 0; i < 5; i++) {
			tut[i] = Prefab("tutorial" + i, typeof(TutorialTouchScript));
			TutorialTouchScript tt = Get<TutorialTouchScript>(tut[i]);
			tt.timeDelta = 3f;
			tt.continueButton = Button("continueButton", tut[i], "CONTINUE", 0, -700);
			Label("tutorialLabel", tut[i], tutText[i], 0, 500);
		}
		// The hand sits at (110, -12) and the demo player at (-118, -9) in tutorial0; the four
		// arrows surround the demo player 30 units out.
		TutorialHandScript hand = At(Make("hand", tut[0], typeof(TutorialHandScript)), 110, -12).GetComponent<TutorialHandScript>();
		Make("circle", hand.gameObject, typeof(SpriteRenderer), typeof(TutorialCircleFlickScript));
		// FindChild searches tutorial0's direct children by name, so it must run after the loop
		// has made tutorialLabel.
		hand.labelObject = tut[0].transform.FindChild("tutorialLabel").gameObject;
		hand.playerTransform = At(Make("demoPlayer", tut[0], typeof(UISprite)), -118, -9).transform;
		hand.upArrow = At(Make("upArrow", hand.playerTransform.gameObject, typeof(UISprite)), 0, 30);
		hand.rightArrow = At(Make("rightArrow", hand.playerTransform.gameObject, typeof(UISprite)), 30, 0);
		hand.downArrow = At(Make("downArrow", hand.playerTransform.gameObject, typeof(UISprite)), 0, -30);
		hand.leftArrow = At(Make("leftArrow", hand.playerTransform.gameObject, typeof(UISprite)), -30, 0);
		tut[2].AddComponent<TutorialHandMenuScript>().powerMenu = Make("menuDemo", tut[2], typeof(UISprite));
		Make("holdCircle", tut[2], typeof(SpriteRenderer), typeof(TutorialCircleHoldScript));
		GameObject hand3 = At(Make("hand", tut[3], typeof(TutorialHandPowersScript)), 0, -100);
		Make("circle", hand3, typeof(SpriteRenderer));
		GameObject end = Mesh("tutorialEnd", prefabs, mainMat); end.tag = "TutorialEnd"; Box(end, 2, 2, 2);
		// The death trigger has no renderer, only a box 200 wide, 20 high and 2 deep.
		GameObject death = Prefab("deathTrigger"); death.tag = "Death_Trigger"; Box(death, 200, 20, 2);

		// Last, so that everything it finds has started.
		GameObject gmObject = Make("GameManager", null, typeof(GameManagerScript), typeof(InputManager));
		GameManagerScript gm = Get<GameManagerScript>(gmObject);
		gm.uiRoot = ui; gm.hitEffect = hit; gm.deathTriggerPrefab = death; gm.font = new Font();
		gm.tutorialMovementsPrefab = tut[0]; gm.tutorialPupsPrefab = tut[1]; gm.tutorialPowersMenuPrefab = tut[2];
		gm.tutorialPowersUsePrefab = tut[3]; gm.tutorialLastPrefab = tut[4];
		gm.tutorialEndPrefab = end; gm.tutorialTips = tips; gm.debugGameObject = debug;
		InputManager im = Get<InputManager>(gmObject);
		// These buttons live only in locals above, so InputManager's fields are the one place that
		// keeps them.
		im.retryButton = retry; im.returnToMenuButton = toMenu; im.pauseButton = pauseButton;
		im.resumeButton = resume; im.quitButton = quit; im.lastChanceButton = lastYes;
		im.returnFromLastChanceMenuButton = lastNo;
		im.powerButton0 = power[0]; im.powerButton1 = power[1]; im.powerButton2 = power[2];

		// The debug panel's buttons call GameManagerScript's TEMP methods.
		Action<string, string, Action> debugButton = (name, caption, call) =>
			UIEventListener.Get(Button(name, debug, caption, -400, 600 - 150 * debug.transform.childCount)).onClick += g => call();
		// Each call reads the panel's child count before its button is added, so the buttons stack
		// 150 apart from y 600: NEXT at 600, START CAMERA at 450, and RESET CAMERA, the fifth, at
		// 0. The lambda drops the clicked object and calls the parameterless method.
		debugButton("debugNext", "NEXT", gm.next);
		debugButton("debugStartMovingCamera", "START CAMERA", gm.startMovingCamera);
		debugButton("debugStopMovingCamera", "STOP CAMERA", gm.stopMovingCamera);
		debugButton("debugMoveCamToP", "CAMERA TO PERSPECTIVE", gm.moveCamToP);
		debugButton("debugReset", "RESET CAMERA", gm.reset);
	}
}
