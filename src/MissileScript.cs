/*
 * Flies one pooled missile along an arc from a launch site to a target supplied by the maze
 * manager, then explodes and parks at a distant pool position. launch places the arc's center by
 * offsetting the start-to-end midpoint and moves the target marker. sM_Update, driven by
 * MissileManager, interpolates around that center over journeyTime. explode spawns the effect,
 * plays a sound, hits the player within MISSILE_HIT_RANGE and hides the missile. After 0.2
 * seconds, reset clears the flags so the missile can be relaunched.
 */
using System;
using UnityEngine;

public class MissileScript : MonoBehaviour
{  
	private const float MISSILE_HIT_RANGE = 12.0f;
	private MissileManager mm;
	private MazeManager m;
	private Vector3 poolPosition = new Vector3(1234.0f, 1234.0f, 4321.0f);
	public bool hasLaunched;
	public bool isExploded;
	private float speed = 50.0f;
	private Vector3 start;
	private Vector3 center;
	private Vector3 end;
	private Vector3 startRelCenter;
	private Vector3 endRelCenter;
	private int randomY;
	private int randomX;
	private float timer;
	private float journeyTime = 3.0f;
	private TrailRenderer trail;
	public GameObject targetEffectPrefab;
	private GameObject targetEffect;
	public GameObject explodeEffect;

	public void init(MissileManager mManager, MazeManager mazeManager)
	{
		this.trail = this.GetComponent<TrailRenderer>();
		this.mm = mManager;
		this.m = mazeManager;
		this.transform.position = this.poolPosition;
		this.targetEffect = Instantiate(this.targetEffectPrefab, this.poolPosition, Quaternion.Euler(90.0f, 0.0f, 0.0f)) as GameObject;
	}
	
	public void launch(Vector3 launchSite)
	{
		this.start = launchSite;
		this.end = this.m.getMissileTarget();
		this.timer = 0.0f;
		this.hasLaunched = true;
		this.isExploded = false;
		this.trail.time = 1.0f;
		
		this.randomY = UnityEngine.Random.Range(-160, -180);
		// Launches from x > 20 shift the arc center toward lower x, and others toward higher x.
		if(launchSite.x > 20.0f)
		{
			this.randomX = UnityEngine.Random.Range(-120, 0);
		}
		else
		{
			this.randomX = UnityEngine.Random.Range(0, 120);
		}
		
		this.center = (this.start + this.end) * 0.5f;
		this.center += new Vector3(this.randomX, this.randomY, 0.0f);
		this.startRelCenter = this.start - this.center;
		this.endRelCenter = this.end - this.center;
		
		this.targetEffect.transform.position = this.end;
	}
	
	public void sM_Update()
	{
		if(this.hasLaunched)
		{
			this.timer += Time.deltaTime;
			float fracJourney = this.timer / this.journeyTime;
			// Slerping the offsets from the center bends the path into a curve. Vector3.Slerp
			// clamps fracJourney at 1, so after 3 seconds the missile rests at the target and the
			// distance check fires.
			this.transform.position = Vector3.Slerp(this.startRelCenter, this.endRelCenter, fracJourney);
			this.transform.position += this.center;
			
			// hasLaunched stays true until reset, so isExploded prevents repeat explosions in the
			// meantime.
			if(Vector3.Distance(this.transform.position, this.end) < 0.5f && !this.isExploded)
			{
				this.isExploded = true;
				this.explode();
			}
		}
	}
	
	public void explode()
	{
		Instantiate(this.explodeEffect, this.transform.position, Quaternion.identity);
		MusicManager.instance.missileSfx();
		this.targetEffect.transform.position = this.poolPosition;
		if(Vector3.Distance(this.m.getPlayerPositionForMissileExplosion(), this.transform.position) <= MISSILE_HIT_RANGE)
		{
			this.m.playerHitByMissile();
		}
		// launch sets the trail time back to 1.
		this.trail.time = -1.0f;
		this.renderer.enabled = false;
		// The flags stay set until reset, so the manager neither counts down nor relaunches during
		// these 0.2 seconds.
		this.Invoke("reset", 0.2f);
	}
	private void reset()
	{
		this.transform.position = this.poolPosition;
		this.isExploded = false;
		this.hasLaunched = false;
		this.renderer.enabled = true;
	}
}
