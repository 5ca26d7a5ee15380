/*
 * Rotates three spheres around a shared vertex on different axes and draws a line strip through
 * them. Start adds a LineRenderer of width 3 with eight points; each frame Update turns sphere1
 * about up at 10, sphere2 about right at 20 and sphere3 about back at 30 degrees per second, then
 * rewrites all eight points.
 */
using UnityEngine;

public class polyscript : MonoBehaviour {
	
	public Material mat;
	public GameObject sphere1;
	public GameObject sphere2;
	public GameObject sphere3;
	public GameObject vertex;

	private LineRenderer l1;

	void Start () {
		
		l1 = gameObject.AddComponent<LineRenderer>();
		l1.SetVertexCount(8);
		l1.SetWidth(3,3);
		l1.material = mat;
		
		// The order 1, 2, 3, 1, vertex, 2, 3, vertex traces the base triangle and then the edges
		// to the vertex, so one strip covers all six edges.
		l1.SetPosition(0, sphere1.transform.position);
		l1.SetPosition(1, sphere2.transform.position);
		l1.SetPosition(2, sphere3.transform.position);
		l1.SetPosition(3, sphere1.transform.position);
		l1.SetPosition(4, vertex.transform.position);
		l1.SetPosition(5, sphere2.transform.position);
		l1.SetPosition(6, sphere3.transform.position);
		l1.SetPosition(7, vertex.transform.position);

	}
	
	// Update is called once per frame
	void Update () {
		sphere1.transform.RotateAround(vertex.transform.position, Vector3.up, 10 * Time.deltaTime);
		sphere2.transform.RotateAround(vertex.transform.position, Vector3.right, 20 * Time.deltaTime);
		sphere3.transform.RotateAround(vertex.transform.position, Vector3.back, 30 * Time.deltaTime);
		
		l1.SetPosition(0, sphere1.transform.position);
		l1.SetPosition(1, sphere2.transform.position);
		l1.SetPosition(2, sphere3.transform.position);
		l1.SetPosition(3, sphere1.transform.position);
		l1.SetPosition(4, vertex.transform.position);
		l1.SetPosition(5, sphere2.transform.position);
		l1.SetPosition(6, sphere3.transform.position);
		l1.SetPosition(7, vertex.transform.position);
		
	}
}
