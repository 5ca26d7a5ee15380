/*
 * Moves a particle emitter through the world positions of a cell list to trace a path, then parks
 * it far off-screen. `Start` must run before `init`.
 */
using UnityEngine;

public class RightLineScript : MonoBehaviour {

	Transform rightWayObject;
	ParticleSystem p;

	private Vector3 poolPosition = new Vector3(1234f,1234f,1234f);
	bool draw;
	Vector3 currentDestination;
	int index;

	aCell[] positions;

	
	void Start () {
		rightWayObject = transform.FindChild("rParticles");
		p = rightWayObject.gameObject.GetComponent<ParticleSystem>();
		p.enableEmission = false;
		rightWayObject.position = poolPosition;
	}
	
	/// <summary>
	/// Needs at least two cells, since it reads index 1 right away. Emission is switched off before
	/// the jump to the first cell and back on after it.
	/// </summary>
	public void init(System.Collections.Generic.List<aCell> path) {
		p.enableEmission = false;
		positions = path.ToArray();
		index = 0;
		rightWayObject.position = positions[index].realWorldPosition;
		draw = true;
		p.enableEmission = true;
		index++;
		currentDestination = positions[index].realWorldPosition;
	}
	
	void Update () {
		if(draw) {
			if(Vector3.Distance(rightWayObject.transform.position, currentDestination) > 0) {
				// Moves 2.5 units per frame, not scaled by time. MoveTowards lands exactly on the
				// target, so the distance reaches zero and the next cell is chosen.
				rightWayObject.position = Vector3.MoveTowards(rightWayObject.position,currentDestination,2.5f);
			}
			else {
				index++;
				if(index > positions.Length - 1) {
					draw = false;
					p.enableEmission = false;
					rightWayObject.position = poolPosition;
				}
				else {
					currentDestination = positions[index].realWorldPosition;
				}
			}
		}
	}
}
