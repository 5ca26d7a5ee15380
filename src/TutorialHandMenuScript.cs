/*
 * Loops a grow-in of powerMenu: after 1.5 seconds it scales up to full size, holds until 5 seconds
 * have passed, then collapses to zero and starts over.
 */
using UnityEngine;

public class TutorialHandMenuScript : MonoBehaviour {

	public GameObject powerMenu;
	private float menuSize;
	
	private bool waitAMoment;
	private float timer;
	
	void Start()
	{
		powerMenu.transform.localScale = Vector3.zero;
	}
	
	
	// Update is called once per frame
	void Update () 
	{	
		timer += Time.deltaTime;
		
		if(timer > 1.5f)
		{
			if(menuSize >= 1)
			{
				if(timer > 5)
				{
					timer = 0;
					menuSize = 0f;
					powerMenu.transform.localScale = Vector3.zero;
				}
			}
			else
			{
				// The step is per frame, so growing takes about 20 frames whatever the frame rate.
				menuSize += 0.05f;				
				powerMenu.transform.localScale = new Vector3(menuSize, menuSize,1f);
			}
		}
	}
}
