/*
 * Runs the boarding mini-game. Passengers listed in the static SeatsInWagons lists are spawned in
 * a row, and a fixed set of six is used when the lists are empty. The train arrives, a voice
 * prompt plays, and each passenger's ticket bubble appears before dragging is enabled. A passenger
 * dropped on a wagon of its ticket type takes the first free window, and its type and station are
 * recorded in SeatsInWagons for the next scene. A wrong wagon replays the ticket and a
 * wrong-answer voice. When everyone is seated, the departure prompt plays, the train leaves and
 * scene3 loads, with each timed step chained through Invoke.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Scene2Controller : MonoBehaviour
{
	
	/// <summary>
	/// Counts passengers not yet seated; Update starts the departure when it reaches zero.
	/// </summary>
	private int passengersCount;

	public List<GameObject> spawned_passengers = new List<GameObject>();

	public GameObject[] passengers;

	public GameObject[] passengersHeads;

	public GameObject[] wagons_windows;

	public Sprite[] tip_icons;

	public GameObject tip;

	public Vector2 startSpawnPos;

	public float spawnDistance;

	private Transform pas;
	
	private PasController pasContr;

	private bool landPassengers;

	public Animation trainAnim;

	private bool isPause;


	public AudioClip take_animal;

	public AudioClip bubble;

	public AudioClip sit_wagon;

	public AudioClip train_start;

	public AudioClip train_stop;

	
	private void Start()
	{
		isPause = false;
		// The three SeatsInWagons lists are parallel: index i holds a passenger prefab index, its
		// ticket (the wagon type it must board) and its station.
		if (SeatsInWagons.passengers.Count != 0)
		{
			passengersCount = SeatsInWagons.passengers.Count;
			for (int i = 0; i < SeatsInWagons.passengers.Count; i++)
			{

			}
		}
		else
		{
			SeatsInWagons.passengers.Add(1);
			SeatsInWagons.tickets.Add(1);
			SeatsInWagons.stations.Add(1);

			SeatsInWagons.passengers.Add(2);
			SeatsInWagons.tickets.Add(2);
			SeatsInWagons.stations.Add(2);

			SeatsInWagons.passengers.Add(3);
			SeatsInWagons.tickets.Add(3);
			SeatsInWagons.stations.Add(3);

			SeatsInWagons.passengers.Add(4);
			SeatsInWagons.tickets.Add(3);
			SeatsInWagons.stations.Add(4);

			SeatsInWagons.passengers.Add(5);
			SeatsInWagons.tickets.Add(0);
			SeatsInWagons.stations.Add(4);

			SeatsInWagons.passengers.Add(6);
			SeatsInWagons.tickets.Add(0);
			SeatsInWagons.stations.Add(4);
			passengersCount = SeatsInWagons.passengers.Count;
			for (int j = 0; j < SeatsInWagons.passengers.Count; j++)
			{

			}
		}
		SpawnPassengers();
		landPassengers = false;
		ShowTrain ();
		// Arrival sequence: 4 s after the train animation, PlaySound1 runs, and it then waits the
		// prompt's length before LandPassengers.
		Invoke ("PlaySound1", 4.0f);
		// The loop adds 12 slots, three windows for each of four carriage types (type*3 + window
		// index).
		SeatsInWagons.passengers_wagon_windows.Clear ();
		// Every window slot starts at -1, which means empty; Scene3Controller skips -1 when it
		// draws heads.
		SeatsInWagons.passengers_wagon_stations.Clear ();
		for(int i = 0; i < 12; i++)
		{
			SeatsInWagons.passengers_wagon_windows.Add (-1);
			SeatsInWagons.passengers_wagon_stations.Add (-1);

		}

	}

	private void SpawnPassengers()
	{
		spawned_passengers.Clear ();
		Vector2 spawnPas = startSpawnPos;
		for (int i = 0; i < SeatsInWagons.passengers.Count; i++)
		{
			int pasNumb = SeatsInWagons.passengers [i];
			// Ticket and station are written onto the prefab before it is instantiated, so the new
			// clone carries them.
			passengers [pasNumb].GetComponent<PasController> ().ticketType = SeatsInWagons.tickets [i];
			passengers [pasNumb].GetComponent<PasController> ().pasStation = SeatsInWagons.stations [i];
			GameObject pass = Instantiate (passengers[SeatsInWagons.passengers[i]], spawnPas, transform.rotation);
			spawned_passengers.Add (pass);
			// Spawn positions step along x, for example startSpawnPos.x = -6 and spawnDistance = 2
			// give -6, -4, -2.
			spawnPas  = new Vector2 (spawnPas.x + spawnDistance, spawnPas.y);
		}
	}

	private void Update()
	{
		if (isPause)
		{
			return;
		}
		//передвигаем персонажа при зажатии кнопки
		if (passengersCount <= 0) 
		{
			// With no passengers left and landPassengers still true, TrainLeaves is scheduled
			// once; clearing the flag makes every later frame return here.
			if (!landPassengers) 
			{
				return;
			} 
			else 
			{
				Invoke ("TrainLeaves", 0.5f);
				landPassengers = false;
			}
		}

		if (!landPassengers)
		{
			return;
		}
		if (Input.GetMouseButtonDown (0))
		{
			Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Vector2 touchPos = new Vector2 (mousePos.x, mousePos.y);
			// Only the first collider tagged Pas under the tap is picked up; showing its ticket
			// also snaps it back to startPos before the drag moves it.
			Collider2D[] objPoint = Physics2D.OverlapPointAll (touchPos);
			foreach (Collider2D objP in objPoint) 
			{
				if (objP.GetComponent<Collider2D> ().gameObject.tag == "Pas") 
				{
					if (Sound_2.instance.isSoundON)
					{
						AudioSource.PlayClipAtPoint (take_animal, Vector3.zero);
					}
					pas = objP.transform;
					pasContr = pas.GetComponent<PasController> ();
					ShowTicket ();
					break;
				}
			}
		}

		if (Input.GetMouseButton(0))
		{		
			if (pas == null) 
			{
				return;
			}

			Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Vector2 touchPos = new Vector2 (mousePos.x, mousePos.y);
			if (pas != null)
			{
				pas.transform.position = touchPos;
			}
		}

		if (Input.GetMouseButtonUp (0))
		{
			if (pas == null) 
			{
				return;
			}
			// Every non-wagon collider under the drop point sends the passenger back to startPos,
			// and that includes the passenger's own collider. Wagon colliders in the same list are
			// still handled, because the list was taken before the move.
			Collider2D[] wagonPoint = Physics2D.OverlapPointAll (pas.transform.position);
			foreach (Collider2D wagP in wagonPoint) 
			{
				if (wagP.GetComponent<Collider2D> ().gameObject.tag == "wagon") 
				{
					WagonType wag = wagP.GetComponent<WagonType> ();
					int wagType = pasContr.ticketType;
					if (wag.type == wagType) 
					{
						if (Sound_2.instance.isSoundON)
						{
							AudioSource.PlayClipAtPoint (sit_wagon, Vector3.zero);
						}
						int pasType = pasContr.pasType;
						int pasStation = pasContr.pasStation;
						bool pasSeat = false;

						// Windows fill in order 1, 2, 3. A fourth matching passenger finds none
						// free, so pasSeat stays false and it is not counted as seated.
						if (!wag.window_1) 
						{
							wag.window_1 = true;
							GameObject window = Instantiate (passengersHeads [pasType], wag.windows [0].position, transform.rotation);
							window.transform.SetParent(wagP.transform);
							pasSeat = true;

							// The slot index is type*3 plus window, for example type 2 and window
							// 2 give 7, which fits the 12 slots prepared in Start.
							int win_id = wag.type * 3;
							SeatsInWagons.passengers_wagon_windows [win_id] = pasType;
							SeatsInWagons.passengers_wagon_stations [win_id] = pasStation;

						}
						else if (!wag.window_2) 
						{
							wag.window_2 = true;
							GameObject window = Instantiate (passengersHeads [pasType], wag.windows [1].position, transform.rotation);
							window.transform.SetParent(wagP.transform);
							pasSeat = true;
							int win_id = wag.type * 3 + 1;
							SeatsInWagons.passengers_wagon_windows [win_id] = pasType;
							SeatsInWagons.passengers_wagon_stations [win_id] = pasStation;
						}
						else if (!wag.window_3) 
						{
							wag.window_3 = true;
							GameObject window = Instantiate (passengersHeads [pasType], wag.windows [2].position, transform.rotation);
							window.transform.SetParent (wagP.transform);
							pasSeat = true;
							int win_id = wag.type * 3 + 2;
							SeatsInWagons.passengers_wagon_windows [win_id] = pasType;
							SeatsInWagons.passengers_wagon_stations [win_id] = pasStation;
						}
						if (pasSeat) 
						{
							passengersCount--;
							// Seated passengers are hidden, not destroyed.
							pas.gameObject.SetActive(false);
						}
					}
					else 
					{
						Sound_2.instance.Sound2();
						ShowTicket ();
					}
				}
				else 
				{
					pas.position = pasContr.startPos;
				}

			}
			pas = null;
			pasContr = null;
		}
	}


	
	/// <summary>
	/// The bubble sound plays even when a bubble is already shown. A child named tip(Clone),
	/// Unity's name for a copy of tip, means one is already shown, so no second bubble is made.
	/// Otherwise the shared tip object's icon is set before cloning, and the clone is destroyed
	/// after 3 s.
	/// </summary>
	private void ShowTicket()
	{
		if (Sound_2.instance.isSoundON)
		{
			AudioSource.PlayClipAtPoint (bubble, Vector3.zero);
		}
		if (pas.Find ("tip(Clone)") != null) 
		{
			return;
		}
		int ticketType = pasContr.ticketType;
		tip.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = tip_icons[ticketType];
		pas.transform.position = pasContr.startPos;
		GameObject obj = Instantiate (tip, pas.transform.position, transform.rotation);
		obj.transform.SetParent (pas);
		Destroy (obj, 3f);
	}


	private void ShowTrain()
	{
		trainAnim.wrapMode = WrapMode.ClampForever;
		trainAnim.Play ("train_1");
		if (Sound_2.instance.isSoundON)
		{
			AudioSource.PlayClipAtPoint (train_stop, Vector3.zero);
		}
	}

	private void PlaySound1()
	{
		Sound_2.instance.Sound1 ();
		// The delay uses the clip's length even when sound is off, so the timing stays the same.
		Invoke ("LandPassengers", Sound_2.instance.startScene.length);
	}

	private void LandPassengers()
	{
		StartCoroutine (ShowAllTickets ());
	}

	private void TrainLeaves()
	{
		Sound_2.instance.Sound3 ();
		// Departure waits for the announcement, then StartMoveTrain plays the leaving animation
		// and loads scene3 4 s later.
		Invoke ("StartMoveTrain", Sound_2.instance.endScene.length);
	}

	private void StartMoveTrain()
	{
		trainAnim.wrapMode = WrapMode.ClampForever;
		trainAnim.Play ("train_2");
		if (Sound_2.instance.isSoundON)
		{
			AudioSource.PlayClipAtPoint (train_start, Vector3.zero);
		}
		Invoke ("LoadNextScene", 4.0f);
	}

	public void LoadNextScene()
	{
		SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.scene3, SceneLoader.TransitionMethod.Default, -1f);
	}

	public void EnablePause()
	{
		isPause = true;
	}

	public void DisablePause()
	{
		isPause = false;
	}

	/// <summary>
	/// Shows bubbles one at a time, 0.1 s apart, in random order by removing a random index each
	/// pass. pas and pasContr are borrowed for ShowTicket and then cleared, so no drag starts
	/// holding a passenger, and only then is dragging enabled.
	/// </summary>
	IEnumerator ShowAllTickets()
	{
		while (spawned_passengers.Count > 0) 
		{
			int numb = Random.Range (0, spawned_passengers.Count);
			pas = spawned_passengers [numb].transform;
			pasContr = pas.GetComponent<PasController> ();
			spawned_passengers.RemoveAt (numb);
			ShowTicket ();
			yield return new WaitForSeconds (0.1f);
		}
		pas = null;
		pasContr = null;
		spawned_passengers.Clear ();
		landPassengers = true;
	}
}
