/*
 * Holds a tutorial overlay whose continue button appears timeDelta seconds after init; a click
 * hands control back to the game manager and destroys the overlay.
 */
using UnityEngine;

public class TutorialTouchScript : MonoBehaviour {
	
	public float timeDelta;
	public GameObject continueButton;
	private GameManagerScript gm;

	/// <summary>
	/// Must be called before any click, since continueMethod uses gm.
	/// </summary>
	public void init(GameManagerScript gManager)
	{
		continueButton.SetActive(false);
		gm = gManager;
		UIEventListener.Get(continueButton).onClick += continueMethod;
		
		Invoke("showContinueButton", timeDelta);
	}
	
	void showContinueButton()
	{
		continueButton.SetActive(true);
	}
	
	void continueMethod(GameObject g)
	{
		gm.returnFromTutorial();
		Destroy(gameObject);
	}
}
