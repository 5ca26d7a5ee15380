/*
 * Owns a pool of three missiles and launches each from this object's position on its own random
 * timer while launching is enabled. init must run first, because it creates the missiles and links
 * them to the maze manager. eUpdate is then called every frame to advance flights and timers. A
 * missile's timer counts only while it is grounded, so each relaunches some seconds after its
 * reset. stopLaunching disables launching, clears the timers and detonates any missile still in
 * flight.
 */
using System;
using UnityEngine;

public class MissileManager : MonoBehaviour
{
	public GameObject missilePrefab;
	private MissileScript[] missiles;
	private MazeManager mazeManager;
	/// <summary>
	/// Because this flag is static, it is shared by every MissileManager instance.
	/// </summary>
	private static bool defqon1;
	private float missile1Timer;
	private float missile1Delta = 4.0f;
	private float missile2Timer;
	private float missile2Delta = 8.0f;
	private float missile3Timer;
	private float missile3Delta = 10.0f;
	private int currentMissile = 1;

	public void init(MazeManager mazeM)
	{
		this.mazeManager = mazeM;
		this.missiles = new MissileScript[3];
		this.missiles[0] = (Instantiate(this.missilePrefab) as GameObject).GetComponent<MissileScript>();
		this.missiles[0].init(this, this.mazeManager);
		this.missiles[1] = (Instantiate(this.missilePrefab) as GameObject).GetComponent<MissileScript>();
		this.missiles[1].init(this, this.mazeManager);
		this.missiles[2] = (Instantiate(this.missilePrefab) as GameObject).GetComponent<MissileScript>();
		this.missiles[2].init(this, this.mazeManager);
	}
	
	public void startLaunching()
	{
		MissileManager.defqon1 = true;
	}
	
	public void stopLaunching()
	{
		MissileManager.defqon1 = false;
		this.missile1Timer = 0.0f;
		// Only airborne, unexploded missiles are detonated. explode schedules their return to the
		// pool.
		if(this.missiles[0].hasLaunched && !this.missiles[0].isExploded)
		{
			this.missiles[0].explode();
		}
		this.missile2Timer = 0.0f;
		if(this.missiles[1].hasLaunched && !this.missiles[1].isExploded)
		{
			this.missiles[1].explode();
		}
		this.missile3Timer = 0.0f;
		if(this.missiles[2].hasLaunched && !this.missiles[2].isExploded)
		{
			this.missiles[2].explode();
		}
	}
	
	public void eUpdate(bool bulletTime)
	{
		if(MissileManager.defqon1)
		{
			// In bullet time both the flights and the countdowns are frozen.
			if(!bulletTime)
			{
				this.missiles[0].sM_Update();
				this.missiles[1].sM_Update();
				this.missiles[2].sM_Update();
				
				if(!this.missiles[0].hasLaunched)
				{
					this.missile1Timer += Time.deltaTime;
				}
				
				if(this.missile1Timer > this.missile1Delta && !this.missiles[0].hasLaunched)
				{
					this.missile1Timer = 0.0f;
					// The integer Random.Range excludes its maximum, so the next delay is 3 or 4
					// seconds. Missile 2 gets 3 to 5 and missile 3 gets 4 to 6. The first launches
					// use 4, 8 and 10.
					this.missile1Delta = UnityEngine.Random.Range(3, 5);
					
					this.missiles[0].launch(this.transform.position);
				}
				
				if(!this.missiles[1].hasLaunched)
				{
					this.missile2Timer += Time.deltaTime;
				}
				if(this.missile2Timer > this.missile2Delta && !this.missiles[1].hasLaunched)
				{
					this.missile2Timer = 0.0f;
					this.missile2Delta = UnityEngine.Random.Range(3, 6);
					this.missiles[1].launch(this.transform.position);
				}
				
				if(!this.missiles[2].hasLaunched)
				{
					this.missile3Timer += Time.deltaTime;
				}
				
				if(this.missile3Timer > this.missile3Delta && !this.missiles[2].hasLaunched)
				{
					this.missile3Timer = 0.0f;
					this.missile3Delta = UnityEngine.Random.Range(4, 7);
					this.missiles[2].launch(this.transform.position);
				}
			}
		}
	}
}
