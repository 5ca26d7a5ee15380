using UnityEngine;

/// <summary>
/// One cell of a maze section. walls[i] true means the passage in direction i (north, east, south,
/// west) is open.
/// </summary>
public class aCell : MonoBehaviour {

	public int X;
	public int Y;
	public bool[] walls = new bool[4];
	public bool isRightWay;
	public bool isVisited;
	public bool hasPowerUp;
	public bool hasEnemy;
	public Vector3 realWorldPosition;

	public void reset(){
		for (int i = 0; i < walls.Length; i++) {
			walls[i] = false;
		}
		isRightWay = false;
		isVisited = false;
		hasPowerUp = false;
		hasEnemy = false;
	}
}
