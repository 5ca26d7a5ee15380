using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scenery around the run: particles, laser and strobe over the player, tunnels and floating
/// objects spawned ahead of it (toward -z), and the maze colour and ambient light effects.
/// </summary>
public class SpawnManager : MonoBehaviour {

	public GameObject tunnelParticles, chaosParticles, lightParticles, laser, strobo;
	public GameObject[] tunnelPrefabs;
	public GameObject[] objectPrefabs;
	public Material mazeMaterial;

	private const float EFFECTS_Y = 5f;
	private const float MAZE_CENTER_X = 21f;
	private const float TUNNEL_SPACING = 30f;	// one maze section
	private const float AHEAD = 150f;			// spawn this far ahead of the player
	private const float BEHIND = 60f;			// destroy this far behind it

	private Transform place;
	private GameObject[] effects;
	private List<GameObject> spawned = new List<GameObject> ();
	private Color initialMazeColor, initialAmbientLight;

	private bool spawnObjects;
	private float nextObjectTimer;
	private int tunnelKind = -1;	// -1: no tunnels
	private float nextTunnelZ;

	private float laserSpeed;
	private bool strobeOn;
	private int strobeFrames;
	private bool colorLerpOn;
	private float colorLerpTime;
	private bool lightWithMusicOn;

	// The title's blue, teal and green, and the EXTREME countdown's pink.
	private Color[] lerpColors = {
		new Color (0.5019608f, 0.5019608f, 1f), new Color (0.5019608f, 1f, 1f),
		new Color (0.5019608f, 0.9098039f, 0.59607846f), new Color (1f, 0.5f, 0.5f)
	};

	public void initialize (MazeManager.GameType type, GameObject place) {
		this.place = place.transform;
		effects = new GameObject[] { tunnelParticles, chaosParticles, lightParticles, laser, strobo };
		initialMazeColor = mazeMaterial.color;
		initialAmbientLight = RenderSettings.ambientLight;
		reset ();
	}

	/// <summary>
	/// Back to the state right after initialize: effects and spawning off, spawned objects gone,
	/// the initial colours.
	/// </summary>
	public void reset () {
		foreach (GameObject e in effects) {
			e.SetActive (false);
		}
		foreach (GameObject o in spawned) {
			Destroy (o);
		}
		spawned.Clear ();
		spawnObjects = false;
		tunnelKind = -1;
		strobeOn = false;
		colorLerpOn = false;
		colorLerpTime = 0f;
		lightWithMusicOn = false;
		mazeMaterial.color = initialMazeColor;
		RenderSettings.ambientLight = initialAmbientLight;
	}

	public void sUpdate () {
		Vector3 p = place.position;
		foreach (GameObject e in effects) {
			e.transform.position = new Vector3 (p.x, EFFECTS_Y, p.z);
		}
		laser.transform.Rotate (Vector3.up * laserSpeed * Time.deltaTime);
		if (strobeOn && ++strobeFrames % 3 == 0) {
			strobo.SetActive (!strobo.activeSelf);
		}

		if (spawnObjects) {
			nextObjectTimer -= Time.deltaTime;
			if (nextObjectTimer <= 0f) {
				nextObjectTimer = Random.Range (0.5f, 1.5f);
				// They float below the maze for 15 s at most, so a player who idles does not pile them up.
				Destroy (spawn (objectPrefabs [Random.Range (0, objectPrefabs.Length)],
				                new Vector3 (Random.Range (-30f, 72f), Random.Range (-40f, -10f), p.z - AHEAD)), 15f);
			}
		}
		while (tunnelKind >= 0 && nextTunnelZ > p.z - AHEAD) {
			spawn (tunnelPrefabs [tunnelKind], new Vector3 (MAZE_CENTER_X, 0f, nextTunnelZ));
			nextTunnelZ -= TUNNEL_SPACING;
		}
		for (int i = spawned.Count - 1; i >= 0; i--) {
			if (!spawned [i] || spawned [i].transform.position.z > p.z + BEHIND) {
				Destroy (spawned [i]);
				spawned.RemoveAt (i);
			}
		}

		if (colorLerpOn) {
			// 4 s from one colour to the next, round the list.
			colorLerpTime += Time.deltaTime / 4f;
			int i = (int)colorLerpTime % lerpColors.Length;
			mazeMaterial.color = Color.Lerp (lerpColors [i], lerpColors [(i + 1) % lerpColors.Length], colorLerpTime % 1f);
		}
		if (lightWithMusicOn) {
			// The scale runs from 0.1 to 2, so the brightness from 0.05 to 1.
			float b = MusicManager.instance.getCurrentSpectrumScale () / 2f;
			RenderSettings.ambientLight = new Color (b, b, b);
		}
	}

	private GameObject spawn (GameObject prefab, Vector3 position) {
		GameObject o = Instantiate (prefab, position, Quaternion.identity) as GameObject;
		spawned.Add (o);
		return o;
	}

	public void beginSpawnObjects () {
		spawnObjects = true;
	}

	/// <summary>
	/// Later tunnels are of this kind; those already laid stay until they fall behind.
	/// </summary>
	public void beginSpawnTunnels (int kind) {
		if (tunnelKind < 0) {
			nextTunnelZ = place.position.z;
		}
		tunnelKind = kind;
	}

	public void activateTunnelParticles () {
		tunnelParticles.SetActive (true);
	}

	public void activateChaosParticles () {
		chaosParticles.SetActive (true);
	}

	public void deactivateChaosParticles () {
		chaosParticles.SetActive (false);
	}

	public void activateLightParticles () {
		lightParticles.SetActive (true);
	}

	public void deactivateLightParticles () {
		lightParticles.SetActive (false);
	}

	public void activateLaserEffect (float degreesPerSecond) {
		laser.SetActive (true);
		laserSpeed = degreesPerSecond;
	}

	public void deactivateLaserEffect () {
		laser.SetActive (false);
	}

	public void activateStrobo () {
		strobeOn = true;
	}

	public void deactivateStrobo () {
		strobeOn = false;
		strobo.SetActive (false);
	}

	public void toWhite () {
		mazeMaterial.color = Color.white;
		RenderSettings.ambientLight = Color.white;
	}

	public void toBlack () {
		mazeMaterial.color = Color.black;
		RenderSettings.ambientLight = Color.black;
	}

	public void activateMainMatColorLerpForMinimal () {
		colorLerpOn = true;
	}

	public void activateLightInTimeWithMusic () {
		lightWithMusicOn = true;
	}
}
