/*
 * Draws four stacked IMGUI buttons in the left column, each a fifth of the screen wide and a tenth
 * high, that write PlayerPrefs flags: skip the tutorial, reset progress, set DEBUGMODE_GM, or
 * unlock extreme.
 */
using UnityEngine;

public class StartSceneDebug : MonoBehaviour {
	
	float w;
	float h;
	
	public GameObject proButton;
	
	// Use this for initialization
	void Start () 
	{	
		// Sizes are taken once in Start, so a later resolution change does not resize the buttons.
		w = Screen.width/5f;
		h = Screen.height/10f;		
	}
	
	void OnGUI()
	{		
		if(GUI.Button(new Rect(0,0,w,h), "skip tutorial"))
		{
			PlayerPrefs.SetInt("Tutorial", 7);
		}
		if(GUI.Button(new Rect(0,h,w,h), "reset"))
		{
			// Resets the progress keys but not the daily-gift keys, and shows the pro button
			// again.
			PlayerPrefs.SetInt("lv", 1);
			PlayerPrefs.SetInt("exp", 0);
			
			PlayerPrefs.SetInt("unlockMinimal", 0);
			PlayerPrefs.SetInt("unlockExtreme", 0);
			
			PlayerPrefs.SetFloat("minimalRecord", 0);
			PlayerPrefs.SetFloat("hyperRecord", 0);
			PlayerPrefs.SetFloat("extremeRecord", 0);
					
			PlayerPrefs.SetInt("Energy", 77);
			
			PlayerPrefs.SetInt("Tutorial", 0);
			PlayerPrefs.SetInt("ExpTutorial", 6);			
			
			PlayerPrefs.SetInt("Pro", 0);
			
			PlayerPrefs.SetInt("DEBUGMODE_GM", 0);
			
			proButton.SetActive(true);
		}

		if(GUI.Button(new Rect(0,h*2,w,h), "DEBUG"))		
		{
			PlayerPrefs.SetInt("DEBUGMODE_GM", 7);
		}
		
		if(GUI.Button(new Rect(0,h*3,w,h), "extreme"))		
		{
			PlayerPrefs.SetInt("unlockExtreme", 7);
			// Reloads StartScene so the menu's Start reads the new unlock state.
			Application.LoadLevel("StartScene");
		}
	}
}
