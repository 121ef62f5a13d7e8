/*
 * Drifts a cloud left across the sky and respawns it at the right edge once it passes out of view;
 * isScene3 picks a wider, higher band for both the start and respawn positions.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {

	private float speed;

	private Transform trans;

	public bool isScene3;

	private void Awake()
	{
		trans = GetComponent<Transform> ();
	}

	private void Start () 
	{
		speed = Random.Range (0.2f, 1f);
		if (!isScene3) 
		{
			trans.position = new Vector2 (Random.Range (-10f, 10f), Random.Range (2f, 5f));
		} 
		else 
		{
			trans.position = new Vector2 (Random.Range (-10f, 10f), Random.Range (8.5f, 12f));
		}
	}
	
	private void Update () 
	{
		// The shared static Scene3Controller.train_speed adds a tenth of its value, so clouds move
		// faster while the train runs and slow down when it brakes.
		trans.position = new Vector2 (trans.position.x - (speed + Scene3Controller.train_speed/10)*Time.deltaTime, trans.position.y);
		if (!isScene3) 
		{
			if (trans.position.x < -12f) 
			{
				Reset ();
			}
		} 
		else 
		{
			if (trans.position.x < -20f) 
			{
				Reset ();
			}
		}
	}

	private void Reset()
	{
		// Respawned clouds get a narrower speed range than the 0.2 to 1 used in Start.
		speed = Random.Range(0.2f, 0.3f);
		if (!isScene3)
		{
			
			trans.position = new Vector2 (12f, Random.Range (2f, 5f));

		} 
		else 
		{
			trans.position = new Vector2 (20f, Random.Range (8.5f, 12f));
		}

	}
}
