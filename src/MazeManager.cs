using UnityEngine;
using System.Collections;

public class MazeManager : MonoBehaviour {

	public enum GameType { MINIMAL, HYPER, EXTREME, TUTORIAL };

	private const int SIZEX = 8;
	private const int SIZEZ = 5;
	private const int POOL = 4;
	private const float PLAYERSPEED = 20f;
	private const float CAMERASPEEDSTEP = 0.4f;
	private const float LASTCHANCECAMERASPEED = 30f;
	private const float SHIELDTIME = 5f;

	// camera start speed per GameType (units a second toward -z)
	private static readonly float[] startSpeeds = { 3f, 3f, 4f, 0f };
	// maze directions as in aCell.walls: north (y-1, +z), east, south (y+1, -z), west
	private static readonly int[] dx = { 0, 1, 0, -1 };
	private static readonly int[] dy = { -1, 0, 1, 0 };
	private static readonly string[] arrowNames = { "ArrowNorth", "ArrowEast", "ArrowSouth", "ArrowWest" };

	public GameObject mazePrefab;
	public GameObject player;
	public GameObject rightLine;

	private GameManagerScript gm;
	private GameType type;
	private Transform cam;
	private PlayerTriggerScript playerTrigger;
	private bool playerTriggerInitialized;
	private GameObject[] arrows = new GameObject[4];
	private GameObject shield;

	// section n lives in sections[n % POOL]
	private MyMaze[] sections = new MyMaze[POOL];
	private int highest;
	private int reached;
	private int lastEnd;

	// the player stands on (or leaves) cell of section sec; next is null while stopped
	private aCell cell;
	private int sec;
	private aCell next;
	private int nextSec;
	private int dir;
	private int wish;

	private float cameraSpeed;
	private float cameraTargetSpeed;
	private float startOffset;

	public GameObject beforeInit(){
		cam = GameObject.Find ("MainCamera").transform;
		playerTrigger = player.GetComponent<PlayerTriggerScript> ();
		for (int d = 0; d < 4; d++) {
			arrows[d] = player.transform.FindChild (arrowNames[d]).gameObject;
		}
		shield = player.transform.FindChild ("Shield").gameObject;
		for (int i = 0; i < POOL; i++) {
			sections[i] = (Instantiate (mazePrefab) as GameObject).GetComponent<MyMaze> ();
			sections[i].init (SIZEX, SIZEZ);
		}
		return player;
	}

	public void init(GameManagerScript gameManager, GameType gameType, int playerLv){
		gm = gameManager;
		type = gameType;
		if (!playerTriggerInitialized) {
			playerTrigger.init (gm);
			playerTriggerInitialized = true;
		}
		highest = -1;
		reached = 0;
		lastEnd = Random.Range (0, SIZEX);
		while (highest < POOL - 1) {
			generate ();
		}
		place (0, sections[0].getStartCell ());
		wish = -1;
		playerTrigger.setIfEnabled (false);
		showPlayerArrows (false);
		CancelInvoke ("shieldVanish");
		shield.SetActive (false);
		cameraSpeed = cameraTargetSpeed = startSpeeds[(int)type];
	}

	public void beginSpawn(){
		startOffset = cam.position.z - player.transform.position.z;
		playerTrigger.setIfEnabled (true);
		InputManager.activateGameControls (true);
		showPlayerArrows (true);
	}

	public void mUpdate(bool bulletTime){
		cameraSpeed = Mathf.Lerp (cameraSpeed, bulletTime ? cameraTargetSpeed * 0.5f : cameraTargetSpeed, Time.deltaTime);
		cam.position = cam.position + Vector3.back * (cameraSpeed * Time.deltaTime);

		float step = PLAYERSPEED * Time.deltaTime;
		while (next != null && step > 0f) {
			float dist = Vector3.Distance (player.transform.position, next.realWorldPosition);
			player.transform.position = Vector3.MoveTowards (player.transform.position, next.realWorldPosition, step);
			step -= dist;
			if (step >= 0f) {
				arrive ();
			}
		}
	}

	// screen direction (swipe) to maze direction: MINIMAL looks with yaw 0, the other modes with yaw 180
	public void setDirection(Vector3 screenDir){
		int d = screenDir.z > 0f ? 0 : screenDir.x > 0f ? 1 : screenDir.z < 0f ? 2 : 3;
		if (type != GameType.MINIMAL) {
			d = (d + 2) % 4;
		}
		wish = d;
		int s;
		if (next == null) {
			if (neighbour (d, out s) != null) {
				go (d);
			}
		} else if (d == (dir + 2) % 4) {
			// turn back at once
			aCell c = cell;
			s = sec;
			cell = next;
			sec = nextSec;
			next = c;
			nextSec = s;
			dir = d;
		}
	}

	public void increaseCameraTargetSpeed(){
		cameraTargetSpeed += CAMERASPEEDSTEP;
	}

	public void decreaseCameraTargetSpeed(){
		cameraTargetSpeed = Mathf.Max (0f, cameraTargetSpeed - CAMERASPEEDSTEP);
	}

	private IEnumerator lastChanceMoveCam(){
		float goal = player.transform.position.z + startOffset;
		while (cam.position.z < goal) {
			Vector3 p = cam.position;
			cam.position = new Vector3 (p.x, p.y, Mathf.MoveTowards (p.z, goal, LASTCHANCECAMERASPEED * Time.deltaTime));
			yield return null;
		}
		MusicManager.instance.respawnSfx ();
		gm.finishedLastChanceMoveCamera ();
	}

	// arrows only for the open ways of a stopped player
	public void showPlayerArrows(bool b){
		int s;
		for (int d = 0; d < 4; d++) {
			arrows[d].SetActive (b && next == null && neighbour (d, out s) != null);
		}
	}

	public void teleport(){
		MusicManager.instance.autoModeSfx ();
		place (sec + 1, section (sec + 1).getStartCell ());
		showPlayerArrows (true);
	}

	public void showPath(){
		MusicManager.instance.rightPathSfx ();
		MyMaze s = section (sec);
		rightLine.GetComponent<RightLineScript> ().init (cell == s.getEndCell ()
			? section (sec + 1).getRightWayCellStackFromStartToEnd ()
			: s.getRightWayCellStackFromPositionToEnd (cell.X, cell.Y));
	}

	public void explodeMaze(){
		MusicManager.instance.beforeExplosionSfx ();
		MyMaze s = section (sec);
		s.explode (player.transform.position);
		MusicManager.instance.explodeSfx ();
		// no walls left: every cell opens to all its neighbours in the section until it is generated again
		foreach (aCell c in s.cellArray) {
			for (int d = 0; d < 4; d++) {
				int x = c.X + dx[d], y = c.Y + dy[d];
				if (x >= 0 && x < SIZEX && y >= 0 && y < SIZEZ) {
					c.walls[d] = true;
				}
			}
		}
		place (sec, s.getSpawnCellAfterExplode (cell.Y));
		MusicManager.instance.respawnSfx ();
		showPlayerArrows (true);
	}

	public void activateShield(){
		shield.SetActive (true);
		CancelInvoke ("shieldVanish");
		Invoke ("shieldVanish", SHIELDTIME);
	}

	private void shieldVanish(){
		shield.SetActive (false);
		MusicManager.instance.shieldVanishSfx ();
	}

	public void playerHitByMissile(){
		if (shield.activeSelf) {
			CancelInvoke ("shieldVanish");
			shield.SetActive (false);
			MusicManager.instance.shieldBreakSfx ();
		} else {
			gm.playerIsHitByEnemy (player.transform.position);
		}
	}

	public Vector3 getMissileTarget(){
		return player.transform.position;
	}

	public Vector3 getPlayerPositionForMissileExplosion(){
		return player.transform.position;
	}

	public Vector3 getTutorialEndCellPosition(){
		return sections[0].getEndCell ().realWorldPosition;
	}

	private MyMaze section(int n){
		return sections[n % POOL];
	}

	// a section is ready once its try was accepted: only then is its end cell open to the south
	private bool ready(int n){
		return n >= 0 && section (n).mazeNumber == n && section (n).getEndCell ().walls[2];
	}

	// lays the next section ahead, starting where the one before ends
	private void generate(){
		highest++;
		MyMaze s = section (highest);
		s.StopCoroutine ("DoGenerate");
		s.transform.position = new Vector3 (0f, 0f, -SIZEZ * 6f * highest);
		int end = Random.Range (0, SIZEX);
		s.Generate (SIZEX, SIZEZ, lastEnd, end, highest, this);
		lastEnd = end;
	}

	// the cell open from the player's cell in direction d (across a join to a ready section), else null
	private aCell neighbour(int d, out int s){
		int y = cell.Y + dy[d];
		s = y < 0 ? sec - 1 : y >= SIZEZ ? sec + 1 : sec;
		if (!cell.walls[d] || !ready (s)) {
			return null;
		}
		if (s < sec) {
			return section (s).getEndCell ();
		}
		if (s > sec) {
			return section (s).getStartCell ();
		}
		return section (s).cellArray[cell.X + dx[d], y];
	}

	// puts the player, stopped, on cell c of section s; entering a new section lays another one ahead
	private void place(int s, aCell c){
		sec = s;
		cell = c;
		next = null;
		player.transform.position = c.realWorldPosition;
		if (s > reached) {
			reached = s;
			while (highest < reached + 2) {
				generate ();
			}
		}
	}

	private void go(int d){
		next = neighbour (d, out nextSec);
		dir = d;
		showPlayerArrows (false);
	}

	private void arrive(){
		place (nextSec, next);
		int back = (dir + 2) % 4;
		int s;
		if (wish >= 0 && wish != back && neighbour (wish, out s) != null) {
			go (wish);
			return;
		}
		int open = 0, other = -1;
		for (int d = 0; d < 4; d++) {
			if (neighbour (d, out s) != null) {
				open++;
				if (d != back) {
					other = d;
				}
			}
		}
		if (open == 2) {
			go (other);
		} else {
			MusicManager.instance.stopSfx ();
			showPlayerArrows (true);
		}
	}
}
