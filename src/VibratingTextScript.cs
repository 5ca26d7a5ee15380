/*
 * Jitters the object around its starting local position: about every 0.05 seconds it jumps to a
 * random x and y offset of up to 1.4 units, keeping its current z.
 */
using UnityEngine;

public class VibratingTextScript : MonoBehaviour {
	
	float startPositionX;
	float startPositionY;
	float timer;
	// Use this for initialization
	void Start () {
		startPositionX = transform.localPosition.x;
		startPositionY = transform.localPosition.y;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(timer < 0.05f)
		timer += Time.deltaTime;
		else{
			timer = 0;
			float x = Random.Range(-1.4f,1.4f);
			float y = Random.Range(-1.4f,1.4f);
			transform.localPosition = new Vector3(startPositionX + x,startPositionY + y,transform.localPosition.z);
		}
	}
}
