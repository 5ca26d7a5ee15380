/*
 * Scrolls the main texture: every speed seconds x grows by 0.01 and wraps to 0 at 1, while y
 * bounces between about 0 and 0.2 in steps of 0.005.
 */
using UnityEngine;

public class texture_offset : MonoBehaviour {

	private Vector2 offset;
	private float yChange = 0.005f;
	public float speed;
	
	void Start () {
		offset = Vector2.zero;
		offset.y = Random.Range(0,0.2f);
		renderer.material.SetTextureOffset("_MainTex",offset);
		InvokeRepeating("tOffset",0,speed);
	}
	
	
	void tOffset () {
		offset.x += 0.01f;
		offset.y+=yChange;
		
		if(offset.y>0.2f)
			yChange*=-1;
		if(offset.y<0.0f)
			yChange*=-1;
		if(offset.x>=1)
			offset.x = 0;
			
		renderer.material.SetTextureOffset("_MainTex",offset);
	}
}
