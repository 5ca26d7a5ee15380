/*
 * Clears DEBUGMODE_GM at start and shows the debug object on the sixteenth click. The counter
 * keeps rising afterwards, so the object is activated only once.
 */
using UnityEngine;

public class SecretDebugScript : MonoBehaviour {

	public GameObject debugObject;

	int counter;

	void Start () {
		PlayerPrefs.SetInt("DEBUGMODE_GM",0);
	}
	
	void OnClick () {
		counter++;
		if(counter == 16) {
			debugObject.SetActive(true);
		}
	}
}
