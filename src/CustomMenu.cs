using UnityEngine;

/// <summary>
/// A menu that opens the store; the purchase connector calls it back when the store answers.
/// </summary>
public abstract class CustomMenu : MonoBehaviour {

	public abstract void returnFromItunes(bool success);
}
