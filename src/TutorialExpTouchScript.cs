/*
 * Wires a continue button that loads GameScene and an optional pro button that opens the purchase
 * menu unless "Pro" is already 7; Start also sets the same material colors and ambient light as
 * the start menu.
 */
using UnityEngine;

public class TutorialExpTouchScript : CustomMenu {
	
	public GameObject continueButton;
	public GameObject goProButton;
	
	public Material mainMat;
	public Material playerMat;
	
	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(continueButton).onClick += continueMethod;
		
		if(goProButton != null)
		{			
			if(PlayerPrefs.GetInt("Pro") == 7)
			{
				goProButton.SetActive(false);
			}
			else
			{
				UIEventListener.Get(goProButton).onClick += goProMethod;
			}
		}
		
		mainMat.color = new Color(170/255f, 255/255f, 255/255f);
		playerMat.color = new Color(90/255f,190/255f,150/255f);
		RenderSettings.ambientLight = new Color(230/255f,80/255f,255/255f); 
	}
	
	void continueMethod(GameObject g)
	{
		Application.LoadLevel("GameScene");
	}
	
	void goProMethod(GameObject g)
	{
		iTunesConnectorScript.getConnector.openProMenu(this);
	}
	
	public override void returnFromItunes (bool success)
	{
		if(success)
		{
			// A successful purchase hides the button and goes straight into the game.
			goProButton.SetActive(false);
			Application.LoadLevel("GameScene");
		}
	}
}
