/*
 * Switches an energy icon's particle effects: the normal effect can be turned on or off, and a
 * failed purchase plays a sound and shows the red effect for one second.
 */
using UnityEngine;

public class EnergyIcon : MonoBehaviour
{
	public GameObject normalParticles;
	public GameObject redParticles;
	private bool showingRedParticles;
	
	void Start ()
	{
		this.normalParticles.SetActive(false);
		this.redParticles.SetActive(false);
	}
	public void activateNormalParticles(bool b)
	{
		this.normalParticles.SetActive(b);
	}
	
	public void showRedParticlesForASecond()
	{
		MusicManager.instance.noMoneySfx();
		// Repeated calls within that second still play the sound but do not restart the one-second
		// timer.
		if(!this.showingRedParticles)
		{
			this.showingRedParticles = true;
			this.normalParticles.SetActive(false);
			this.redParticles.SetActive(true);
			this.Invoke("returnToNormal", 1.0f);
		}
	}
	public void returnToNormal()
	{
		this.CancelInvoke();
		this.showingRedParticles = false;
		this.normalParticles.SetActive(true);
		this.redParticles.SetActive(false);
	}
}
