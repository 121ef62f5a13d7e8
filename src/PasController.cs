using UnityEngine;

/// <summary>
/// A scene2 passenger: its ticket, station and kind (the index of its head in passengersHeads), and
/// where it stood at the start, so a wrong drop sends it back there.
/// </summary>
public class PasController : MonoBehaviour {

	public int ticketType;
	public int pasStation;
	public int pasType;
	public Vector2 startPos;

	void Start(){
		startPos = transform.position;
	}
}
