// Stand-in for NGUI's UIEventListener: forwards a tap (the OnClick message) to its onClick delegate.
using UnityEngine;

public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);

	// Not copied by Instantiate: a new copy has no listeners.
	[System.NonSerialized] public VoidDelegate onClick;

	void OnClick() {
		if (onClick != null) onClick(gameObject);
	}

	public static UIEventListener Get(GameObject go) {
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (!listener) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
