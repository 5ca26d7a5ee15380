/*
 * At start, moves every renderer on this object and its children to the UI sorting layer.
 */
using UnityEngine;

public class ParticelleInPrimoPiano : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		Renderer[] p = GetComponentsInChildren< Renderer >();
		foreach( Renderer r in p ) 	{
			r.sortingLayerName = "UI";
		}
	}
}
