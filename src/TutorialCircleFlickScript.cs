/*
 * Shows a circle sprite that grows from half size to full size over about half a second and then
 * hides, each time flick is called.
 */
using UnityEngine;

public class TutorialCircleFlickScript : MonoBehaviour 
{
	private bool doTheThing;
	private SpriteRenderer s;
	private float scale = 0.5f;
	
	// Use this for initialization
	void Start () 
	{
		s = GetComponent<SpriteRenderer>();		
		s.enabled = false;
	}
	
	public void flick()
	{
		// Calling flick again mid-animation restarts the growth from 0.5.
		scale = 0.5f;
		s.enabled = true;
		transform.localScale = new Vector3(scale, scale, scale);
		doTheThing = true;
	}
	
	
	
	// Update is called once per frame
	void Update () 
	{
		if(doTheThing)
		{
			scale += Time.deltaTime;
			transform.localScale = new Vector3(scale, scale, scale);
			
			if(scale >= 1)
			{		
				s.enabled = false;
				doTheThing = false;
				
			}
			
		
		}
		
	}
}
