/*
 * Makes a pair of line renderers pulse, with the inner line kept 6 units narrower.
 */
using UnityEngine;

public class LineScript : MonoBehaviour {

	private LineRenderer line;
	private bool lineActivated;
	
	private float width=0.1f;

	public GameObject innerLineObject;
	private LineRenderer innerLine;

	// Use this for initialization
	void Start () {
		lineActivated=false;
		line = this.GetComponent<LineRenderer>();
		innerLine=innerLineObject.GetComponent<LineRenderer>();
		lineActivated = true;
	}
	
	void Update () {
		if(lineActivated) {
			//Scale
			width=Mathf.PingPong(Time.time*20f,8)+7;
			line.SetWidth(width,width);
			width-=6;
			innerLine.SetWidth(width,width);
		}
	}
}
