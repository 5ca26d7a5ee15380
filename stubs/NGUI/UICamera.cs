// Stand-in for NGUI's UICamera: names the UI camera and delivers taps as messages.
using UnityEngine;

public class UICamera : MonoBehaviour {
	// The camera of the first active UICamera.
	public static Camera mainCamera {
		get {
			UICamera ui = (UICamera)FindObjectOfType(typeof(UICamera));
			return ui ? ui.GetComponent<Camera>() : null;
		}
	}

	public static void Notify(GameObject go, string funcName, object obj) {
		if (go && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
