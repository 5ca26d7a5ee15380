/*
 * Shows a floating score label for 1.2 s that tracks a world point seen by the main camera and
 * drifts upward.
 */
using UnityEngine;

public class LabelScript : MonoBehaviour {

	private float y=0.2f;
	private Vector3 pos;
	private UILabel l;
	private Camera cam;

	// Use this for initialization
	public void init (Vector3 p, UILabel label, int points, Camera c) {
		cam = c;
		gameObject.name = "pLabel";
		l = label;
		label.effectStyle=UILabel.Effect.Outline;
		label.effectColor=Color.black;
		label.effectDistance=new Vector2 (1,1);
		if (points > 0)
			l.text = "+ "+points;
		else
			l.text = points.ToString();
		l.fontSize = 54;
		pos = p;
		Destroy (this.gameObject,1.2f);
	}
	
	// Update is called once per frame
	void Update () {
		// The point goes through the main camera's viewport and back into world space of the label
		// camera c.
		Vector3 myPos=Camera.main.WorldToViewportPoint(pos);
		myPos=cam.ViewportToWorldPoint(myPos);
		myPos.z=0;
		myPos.y += y;
		// The rise speeds up by half a unit per second.
		y+=Time.deltaTime/2;
		this.transform.position=myPos;
		
	}
}
