// Stand-in for NGUI's UILabel: a text widget that keeps its text and style.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public enum Effect { None, Shadow, Outline }

	public string text = "";
	public Color color = Color.white;
	public Effect effectStyle;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = new Vector2(1, 1);
	public int fontSize = 16;
	public Font trueTypeFont;
}
