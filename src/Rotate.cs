/*
 * Spins the object every frame around each enabled axis at `speed` degrees per second. Opposite
 * flags, such as left and right, cancel each other out.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

	public int speed;
	public bool left, right, up, down, forward, backward;

	void Update () {
		if(left) {
			transform.Rotate(Vector3.left * Time.deltaTime*speed);
		}
		if(right) {
			transform.Rotate(Vector3.right * Time.deltaTime*speed);
		}
		if(up) {
			transform.Rotate(Vector3.up * Time.deltaTime*speed);
		}
		if(down) {
			transform.Rotate(Vector3.down * Time.deltaTime*speed);
		}
		if(forward) {
			transform.Rotate(Vector3.forward * Time.deltaTime*speed);
		}
		if(backward) {
			transform.Rotate(Vector3.back * Time.deltaTime*speed);
		}
	}
}
