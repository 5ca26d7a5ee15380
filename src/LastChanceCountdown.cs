/*
 * Counts a label down from 10 once per second and calls refuseLastChance when it reaches zero.
 */
using UnityEngine;

public class LastChanceCountdown : MonoBehaviour {

	bool tick;
	float timer;
	int countDownValue;
	
	GameManagerScript gm;

	UILabel l;

	// Use this for initialization
	void Start () {
		l=this.GetComponent<UILabel>();
	}

	public void beginCountDown(GameManagerScript g){
		this.gm = g;
		timer = 0;
		countDownValue=10;
		l.text=countDownValue.ToString();
		tick = true;
	}

	public void pauseCountDown () {
		tick = false;
	}

	public void resumeCountDown () {
		// A finished countdown stays stopped.
		if(countDownValue > 0) {
            tick = true;
		}
	}

	public void resetCountDown () {
		timer = 0;
		countDownValue=0;
		l.text=countDownValue.ToString();
		tick = false;
	}

	// Update is called once per frame
	void Update () {
		if(tick) {
			timer += Time.deltaTime;
			if(timer>=1) {
				// The timer is set to zero rather than reduced by one, so extra time past a second
				// is dropped.
				timer=0;
				countDownValue-=1;
				l.text=countDownValue.ToString();
				if(countDownValue<=0) {
					gm.refuseLastChance();
					this.resetCountDown();
				}
				
			}
		}
	}
}
