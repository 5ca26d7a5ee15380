/*
 * Loops a three-phase hand hint: slide left 0.3 units per second until 0.4 units left of the
 * start, wait 1.5 seconds then hide the circle and tilt the hand to -40 degrees, wait 1.5 seconds
 * more then restore the position, rotation and circle.
 */
using UnityEngine;

public class TutorialHandPowersScript : MonoBehaviour 
{
	private Vector3 startPosition;
	private float minX;
	private bool goLeft = true;
	private bool waitAMoment;
	private float timer;
	
	private GameObject circle;
	
	// Use this for initialization
	void Start () 
	{
		circle = transform.FindChild("circle").gameObject;
		
		startPosition = transform.position;
		minX = startPosition.x - 0.4f;
		goLeft = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(goLeft)
		{
			transform.Translate(Vector3.left/10 * Time.deltaTime * 3f);
			
			if(transform.position.x <= minX)
			{
				goLeft = false;
				waitAMoment = true;
			}
		}
		else if(waitAMoment)
		{
			timer += Time.deltaTime;
			
			if(timer > 1.5f)
			{
				circle.SetActive(false);
				// The timer is zeroed between phases so each wait measures its own 1.5 seconds.
				timer = 0;
				waitAMoment = false;
				transform.localEulerAngles = new Vector3(0,0,-40);
			}
		}
		else
		{
			timer += Time.deltaTime;
			
			if(timer > 1.5f)
			{
				timer = 0;
				transform.position = startPosition;
				transform.localEulerAngles = Vector3.zero;
				circle.SetActive(true);
				goLeft = true;
			}
		}
	}
}
