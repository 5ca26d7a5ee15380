/*
 * Turns single-finger touches into maze moves and power-up choices, and wires the NGUI buttons to
 * the game manager. Update runs input handling only while the static flag set by
 * activateGameControls is on. A quick drag steers the maze once per gesture through movePlayer.
 * Holding still opens the powers menu. While that menu is open, the next touch release is tested
 * against the three power buttons. Start must run first, because it finds the maze and game
 * managers and sets the pixel thresholds.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {

	private MazeManager m;
	private GameManagerScript gm;

	public bool DEBUGMODE;
	private const float TOUCH_DELTA=0.5f; //0.5cm
	private const float HOLD_DELTA=0.2f; //200ms
	
	private Vector2 firstPressPos;
	private Vector2 currentSwipe;
	
	public GameObject retryButton;
	public GameObject returnToMenuButton;
	public GameObject pauseButton;
	public GameObject resumeButton;
	public GameObject quitButton;
	public GameObject lastChanceButton;
	public GameObject returnFromLastChanceMenuButton;
	
	public GameObject powerButton0;
	public GameObject powerButton1;
	public GameObject powerButton2;
	
	/// <summary>
	/// True while the powers menu is open; while it is set, touches go to the menu hit tests
	/// instead of steering.
	/// </summary>
	private bool isInMenu=false;
	private float touchTimer=0;
	
	/// <summary>
	/// Static, so any script can switch touch steering on or off through activateGameControls
	/// without holding a reference.
	/// </summary>
	static bool inGameControlsAreActive=false;

	/// <summary>
	/// Static and reset by activateGameControls, so a new round starts ready to accept one swipe.
	/// </summary>
	static bool alreadyMoved=false;
	
	/// <summary>
	/// Minimum swipe distance in pixels on each axis before movePlayer picks a direction.
	/// </summary>
	private float minTouchDeltaX; //delta in pixel
	private float minTouchDeltaY;

	// Use this for initialization
	void Start () {
		
		m = GameObject.Find("MazeManager").GetComponent<MazeManager>();
		gm = this.GetComponent<GameManagerScript>();
		
		UIEventListener.Get(retryButton).onClick += retryMethod;
		UIEventListener.Get(returnToMenuButton).onClick += returnToMenuMethod;
		UIEventListener.Get(pauseButton).onClick += pauseMethod;
		UIEventListener.Get(resumeButton).onClick += resumeMethod;
		UIEventListener.Get(quitButton).onClick += quitMethod;
		UIEventListener.Get(lastChanceButton).onClick += lastChanceMethod;
		UIEventListener.Get (returnFromLastChanceMenuButton).onClick += returnFromLastChanceMenuMethod;
		
		DEBUGMODE = PlayerPrefs.GetInt ("DEBUGMODE_GM") == 7;
		
		float dpi = Screen.dpi;
		if(DEBUGMODE){Debug.Log ("DPI: "+dpi);}
		if (dpi > 0) {
			// HOLD_DELTA is used here as 0.2 cm of finger travel. For example, at 254 dpi this
			// gives 0.2*254/2.54 = 20 pixels.
			this.minTouchDeltaX=this.minTouchDeltaY=(HOLD_DELTA*dpi)/2.54f;//delta in pixel
			if(DEBUGMODE) {Debug.Log ("2mm -> PIXEL DELTA Y: "+this.minTouchDeltaY);}
		} else {
			if(DEBUGMODE) {Debug.Log ("1% . . . PIXEL DELTA Y: "+this.minTouchDeltaY);}
			// Without a dpi reading, both axes fall back to 1% of the screen width, for example
			// 10.8 px on a 1080-wide screen.
			this.minTouchDeltaX=Screen.width*0.01f; //1% of Screen
			this.minTouchDeltaY=Screen.width*0.01f;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if (inGameControlsAreActive) {
			inputUpdate ();
		}
	}
	
	public static void activateGameControls(bool b){
		inGameControlsAreActive = b;
		alreadyMoved=false;
	}
	
	private void inputUpdate () {
		if (Input.touches.Length > 0){
			// Only the first touch is read, so extra fingers are ignored.
			Touch touch = Input.GetTouch(0);
			
			//If Power-Ups menu is active
			if(isInMenu==true){
				if(touch.phase == TouchPhase.Ended){
					
					//Power-Up 0 EXPLODE MAZE
					Vector2 p0 = UICamera.mainCamera.WorldToScreenPoint(powerButton0.transform.position);
					Vector3[] corners0 = powerButton0.GetComponent<UISprite>().worldCorners;
					// The button's on-screen height is the vertical distance between its first two
					// world corners. The hit tests below use it as the width too.
					float sizePowerButton0 = UICamera.mainCamera.WorldToScreenPoint(corners0[1]).y - UICamera.mainCamera.WorldToScreenPoint(corners0[0]).y;
					
					//Power-Up 1 RIGHT PATH
					Vector2 p1 = UICamera.mainCamera.WorldToScreenPoint(powerButton1.transform.position);
					Vector3[] corners1 = powerButton1.GetComponent<UISprite>().worldCorners;
					float sizePowerButton1 = UICamera.mainCamera.WorldToScreenPoint(corners1[1]).y - UICamera.mainCamera.WorldToScreenPoint(corners1[0]).y;
					
					//Power-Up 2 AUTO MODE
					Vector2 p2 = UICamera.mainCamera.WorldToScreenPoint(powerButton2.transform.position);
					Vector3[] corners2 = powerButton2.GetComponent<UISprite>().worldCorners;
					float sizePowerButton2 = UICamera.mainCamera.WorldToScreenPoint(corners2[1]).y - UICamera.mainCamera.WorldToScreenPoint(corners2[0]).y;
					
					// A hit means x lies from the button's position to that plus its size, and y
					// lies from the position down by its size.
					if (touch.position.x>p0.x && touch.position.x<(p0.x+sizePowerButton0)){
						if (touch.position.y<p0.y && touch.position.y>(p0.y-sizePowerButton0)){
							// The goto skips the remaining tests, so a release fires at most one
							// power. A release that misses every button still closes the menu.
							gm.explodeMaze();goto touchControl;
						}
					} if (touch.position.x>p1.x && touch.position.x<(p1.x+sizePowerButton1)){
						if (touch.position.y<p1.y && touch.position.y>(p1.y-sizePowerButton1)){
							gm.showRightPath();goto touchControl;
						}
					} if (touch.position.x>p2.x && touch.position.x<(p2.x+sizePowerButton2)){
						if (touch.position.y<p2.y && touch.position.y>(p2.y-sizePowerButton2)){
							gm.autoMode();goto touchControl;
						}
					}
					
					touchControl:
					
					gm.hidePowersMenu();
					isInMenu=false;
					
				} else if (touch.phase == TouchPhase.Canceled){
					gm.hidePowersMenu();
					isInMenu=false;
				}
				
				
				
			} else { //Normal Game
				if(touch.phase == TouchPhase.Began) {
					firstPressPos=new Vector2(touch.position.x, touch.position.y);
					alreadyMoved=false;
				} else if(touch.phase == TouchPhase.Stationary){
					// touchTimer adds up stationary frames. Past 0.2 s it opens the powers menu,
					// and it is cleared when the finger lifts.
					touchTimer+=Time.deltaTime;
					if(touchTimer>HOLD_DELTA){
						touchTimer=0;
						isInMenu=true;
						gm.showPowersMenu();
					}
				} else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					touchTimer=0;
					if(alreadyMoved==false) {
						// The release is tested only if no Moved frame has already steered, so a
						// short flick still counts on lift.
						movePlayer(touch.position.x, touch.position.y);
					}
				} else if(touch.phase == TouchPhase.Moved) {
					if(alreadyMoved==false) {
						movePlayer(touch.position.x, touch.position.y);
					}
				}
			}
		}
		
	}
	
	void movePlayer(float secondPressX, float secondPressY){
		float deltaX=firstPressPos.x-secondPressX;
		float deltaY=firstPressPos.y-secondPressY;
		// Ties go to the vertical axis. For example, a start of (100,100) and a current point of
		// (70,110) give deltaX=30 and deltaY=-10, so the move is horizontal, and a positive deltaX
		// means LEFT.
		if(Mathf.Abs(deltaX)>Mathf.Abs (deltaY)) {
			if(Mathf.Abs(deltaX)>=this.minTouchDeltaX){
				alreadyMoved=true;
				if (deltaX>0) {
					m.setDirection(Vector3.left);
					if(DEBUGMODE){Debug.Log ("LEFT");}
				} else {
					m.setDirection(Vector3.right);
					if(DEBUGMODE){Debug.Log ("RIGHT");}
				}
			}
		} else {
			if(Mathf.Abs (deltaY)>=this.minTouchDeltaY) {
				alreadyMoved=true;
				// Screen y grows upward, so a positive deltaY means the finger moved down, which
				// maps to Vector3.back.
				if (deltaY>0) {
					m.setDirection(Vector3.back);
					if(DEBUGMODE){Debug.Log ("DOWN");}
				} else {
					m.setDirection(Vector3.forward);
					if(DEBUGMODE){Debug.Log ("UP");}
				}
			}
		}
	}

	void retryMethod (GameObject g){
		gm.retry();
	}
	
	void returnToMenuMethod (GameObject g){
		// Hides the pause button and makes the result screen transparent before leaving for the
		// menu; quitMethod skips both steps.
		GameObject.Find("pauseButton").SetActive(false);
		UIPanel resultScreenPanel=GameObject.Find("resultScreen").GetComponent<UIPanel>();
		resultScreenPanel.alpha=0;
		gm.goToMainMenu();
	}
	
	void quitMethod (GameObject g){
		gm.goToMainMenu();
	}
	
	void pauseMethod (GameObject g){
		gm.pauseGame();
	}
	
	void resumeMethod (GameObject g){
		gm.unPauseGame();
	}
	
	void lastChanceMethod (GameObject g){
		gm.useLastChance();
	}
	
	void returnFromLastChanceMenuMethod (GameObject g){
		gm.refuseLastChance();
	}

}
