using UnityEngine;

/// <summary>
/// A scene4 head in a window: its station, its window, and its kind (the index of the passenger
/// dragged out in its place).
/// </summary>
public class FaceController : MonoBehaviour {

	public int station_ID;
	public int window_ID;
	public int type;
}
