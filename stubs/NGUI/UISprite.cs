// Stand-in for NGUI's UISprite: a sprite widget with a size in local pixels, centred on its transform.
using UnityEngine;

public class UISprite : MonoBehaviour {
	public string spriteName = "";
	public float alpha = 1f;
	public int width = 100;
	public int height = 100;

	// NGUI order: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] worldCorners {
		get {
			float x = width / 2f, y = height / 2f;
			return new Vector3[] {
				transform.TransformPoint(new Vector3(-x, -y, 0)),
				transform.TransformPoint(new Vector3(-x, y, 0)),
				transform.TransformPoint(new Vector3(x, y, 0)),
				transform.TransformPoint(new Vector3(x, -y, 0))
			};
		}
	}
}
