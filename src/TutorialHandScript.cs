/*
 * Plays a looping flick demonstration. A chain of coroutines, each started by name when the
 * previous one ends, moves the hand to show a flick, then slides the player cube through four
 * stops and shows or hides the direction arrows at each stop. The order is startAnimation,
 * moveHandUp, playerFirstMove, moveHandRight, playerSecondMove, playerThirdMove, playerFourthMove
 * and, 3 seconds later, restart. restart puts the hand and cube back and calls startAnimation
 * again a second later. Only one link of the chain runs at a time.
 */
using UnityEngine;
using System.Collections;

public class TutorialHandScript : MonoBehaviour 
{
	private Vector3 startPosition;
	private Vector3 startPositionBeforeGoRight;
	private float maxX, maxY;
	
	private TutorialCircleFlickScript circleFlick;		
	public GameObject labelObject;
	
	public Transform playerTransform;
	
	public GameObject leftArrow;
	public GameObject rightArrow;
	public GameObject downArrow;
	public GameObject upArrow;
	
	private bool goUp = true;
	private bool goRight;
	private bool goUpNext;
	private bool goRightNext;
	
	private UILabel l;
	
	/// <summary>
	/// Cube path in local coordinates: up 49 units, right 26, up 54, right 23, each at 100 units
	/// per second, so the moves take about 0.49, 0.26, 0.54 and 0.23 seconds.
	/// </summary>
	private Vector3 playerStartPosition = new Vector3(-118,-9, 0);
	private Vector3 playerFirstStop = new Vector3(-118,40, 0);
	private Vector3 playerSecondStop = new Vector3(-92,40, 0);
	private Vector3 playerThirdStop = new Vector3(-92,94, 0);
	private Vector3 playerFourthStop = new Vector3(-69,94, 0);
	
	private float timer;
	
	// Use this for initialization
	void Start () 
	{
		circleFlick = gameObject.GetComponentInChildren<TutorialCircleFlickScript>();
		
		startPosition = new Vector3(110,-12,0);
		startPositionBeforeGoRight = new Vector3(-10,-12,0);
		transform.position = startPosition; 
		
		maxX = 110;
		maxY = 100;
		
		l = labelObject.GetComponent<UILabel>();
		// This localPosition assignment overrides the world position set above, so the hand starts
		// relative to its parent.
		transform.localPosition = startPosition; 
		
		Invoke("startAnimation", 2.5f);
	}
	
	void startAnimation()
	{
		l.text = "Flick with one finger [00FF00]everywhere on screen[-] to set its direction";
		StartCoroutine("moveHandUp");		
	}
	
	IEnumerator moveHandUp()
	{
		// Starts the circle flick at the hand's start point before the hand begins to move.
		circleFlick.flick();
		
		while(transform.localPosition.y < maxY)
		{
			transform.Translate(Vector3.up/10* Time.deltaTime * 5f);
			yield return null;
		}		
		StartCoroutine("playerFirstMove");
	}
	
	
	IEnumerator playerFirstMove()
	{
		leftArrow.SetActive(false);
		rightArrow.SetActive(false);
		upArrow.SetActive(false);
		downArrow.SetActive(false);
		
		// MoveTowards never overshoots and lands exactly on the target, so the distance reaches 0
		// and the loop ends.
		while(Vector3.Distance(playerTransform.localPosition, playerFirstStop) > 0)
		{
			playerTransform.localPosition = Vector3.MoveTowards(playerTransform.localPosition, playerFirstStop, Time.deltaTime * 100);
			yield return null;
		}

		// The arrows mark the directions open at this stop.
		leftArrow.SetActive(true);
		rightArrow.SetActive(true);
		upArrow.SetActive(false);
		downArrow.SetActive(true);
		
		yield return new WaitForSeconds(1f);
		
		// Jumps the hand to its left start point for the rightward flick.
		transform.localPosition = startPositionBeforeGoRight;
		StartCoroutine("moveHandRight");
	}
	
	
	IEnumerator moveHandRight()
	{
		circleFlick.flick();
		
		while(transform.localPosition.x < maxX)
		{
			transform.Translate(Vector3.right/10* Time.deltaTime * 5f);
			yield return null;
		}		
		StartCoroutine("playerSecondMove");
	}
	
	IEnumerator playerSecondMove()
	{
		leftArrow.SetActive(false);
		rightArrow.SetActive(false);
		upArrow.SetActive(false);
		downArrow.SetActive(false);
		
		while(Vector3.Distance(playerTransform.localPosition, playerSecondStop) > 0)
		{
			playerTransform.localPosition = Vector3.MoveTowards(playerTransform.localPosition, playerSecondStop, Time.deltaTime * 100);
			yield return null;
		}
		
		// The label changes after the second move, while the cube continues on its own through the
		// last two stops.
		l.text = "The cube will automatically move to the next intersection";
		StartCoroutine("playerThirdMove");
	}
	
	IEnumerator playerThirdMove()
	{
		while(Vector3.Distance(playerTransform.localPosition, playerThirdStop) > 0)
		{
			playerTransform.localPosition = Vector3.MoveTowards(playerTransform.localPosition, playerThirdStop, Time.deltaTime * 100);
			yield return null;
		}
		StartCoroutine("playerFourthMove");
	}
	
	IEnumerator playerFourthMove()
	{
		while(Vector3.Distance(playerTransform.localPosition, playerFourthStop) > 0)
		{
			playerTransform.localPosition = Vector3.MoveTowards(playerTransform.localPosition, playerFourthStop, Time.deltaTime * 100);
			yield return null;
		}
		
		leftArrow.SetActive(true);
		rightArrow.SetActive(false);
		upArrow.SetActive(true);
		downArrow.SetActive(true);
		
		Invoke("restart", 3);
	}
	
	void restart()
	{
		playerTransform.localPosition = playerStartPosition;
		transform.localPosition = startPosition;
		leftArrow.SetActive(true);
		rightArrow.SetActive(false);
		upArrow.SetActive(true);
		downArrow.SetActive(true);		
		Invoke("startAnimation", 1f);
	}
}
