/*
 * Holds a money piece's value, home position and table flag.
 */
using UnityEngine;

public class MoneyController : MonoBehaviour {

	public int moneyValue;
	public Vector2 moneyStartPos;
	public bool isOnTable;

	void Start(){
		moneyStartPos = transform.position;
		isOnTable = false;
	}
}
