/*
 * Runs a train stop where the player drags passenger heads from wagon windows onto the platform
 * for the current station. Start rebuilds the heads from the static SeatsInWagons lists, seeding a
 * default layout when they are empty. It takes the smallest station id among them as this stop and
 * counts how many passengers belong to it. A chain of Invoke calls plays the arrival and the
 * spoken prompt and then enables input. Update handles taps, drags and drops until that count
 * reaches zero, after which the train leaves and EndScene4 picks the next scene from the seats
 * still occupied.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scene4Controller : MonoBehaviour {

    /// <summary>
    /// Station of this stop, chosen in Start as the smallest station id among seated heads; it also
    /// indexes stations_icons and is passed to the store link.
    /// </summary>
    private int station_number = 0;
    /// <summary>
    /// Passengers still to be dropped here; Update starts the departure when it reaches zero.
    /// </summary>
    private int pas_on_this_station = 0;

    public GameObject[] wagons_windows;
    public GameObject[] passengersHeads;
    public GameObject[] passengers;

    public SpriteRenderer station_icon;
    public Sprite[] stations_icons;
    public GameObject tip;
    public GameObject tip2;

    public Animation trainAnim;

    /// <summary>
    /// Station id of every spawned head, duplicates kept, so counting the repeats of the first
    /// entry after sorting gives pas_on_this_station.
    /// </summary>
    private List<int> stations = new List<int>();
    private List<GameObject> heads = new List<GameObject>();

    private bool landPassengers = false;

    /// <summary>
    /// Drag state for the head being handled; cleared on each press and each finished drop.
    /// </summary>
    private Transform face;
    private GameObject passenger;
    private int window_ID;
    private FaceController faceContr;

    private bool isPause;

    public GameObject[] backgrounds;

    /// <summary>
    /// Press point and current pointer point; a drag only starts once they differ.
    /// </summary>
    private Vector2 pos1;
    private Vector2 pos2;
    private bool isMoved = false;

    public AudioClip take_animal;
    public AudioClip bubble;

    public AudioClip sit_wagon;
    public AudioClip egey;

    public AudioClip train_start;
    public AudioClip train_stop;

    /// <summary>
    /// Seconds without a tap or tip; above 5 an unprompted hint appears.
    /// </summary>
    private float playeWaitingTime;

    void Start()
    {
        backgrounds[Random.Range(0, backgrounds.Length)].SetActive(true);
        isPause = false;
        pas_on_this_station = 0;
        landPassengers = false;
        // A non-empty list means seats were filled earlier; entry i holds window i's head prefab
        // index, or -1 when empty, and the stations list holds its destination.
        if (SeatsInWagons.passengers_wagon_windows.Count != 0)
        {
            for (int i = 0; i < wagons_windows.Length; i++)
            {
                Transform _pos = wagons_windows[i].transform;

                int head_type_id = SeatsInWagons.passengers_wagon_windows[i];
                if (head_type_id > -1)
                {
                    GameObject head = Instantiate(passengersHeads[head_type_id], _pos.position, transform.rotation);
                    heads.Add(head);
                    head.transform.SetParent(_pos);
                    head.GetComponent<FaceController>().station_ID = SeatsInWagons.passengers_wagon_stations[i];
                    head.GetComponent<FaceController>().window_ID = i;
                    stations.Add(head.GetComponent<FaceController>().station_ID);
                }
            }
        }
        else
        {
            // Seeds twelve empty seats, then puts head types 0 to 6 in windows 0 to 6, window 0
            // bound for station 1 and the rest for station 0. Example: after sorting, stations is
            // 0,0,0,0,0,0,1, so this stop is 0 with six passengers to drop. The loop below then
            // reads one seat per window, so wagons_windows can have no more than twelve entries.
            SeatsInWagons.passengers_wagon_windows.Clear();
            for (int i = 0; i < 12; i++)
            {
                SeatsInWagons.passengers_wagon_windows.Add(-1);
                SeatsInWagons.passengers_wagon_stations.Add(-1);
            }
            SeatsInWagons.passengers_wagon_windows[0] = 0;
            SeatsInWagons.passengers_wagon_stations[0] = 1;
            SeatsInWagons.passengers_wagon_windows[1] = 1;
            SeatsInWagons.passengers_wagon_stations[1] = 0;
            SeatsInWagons.passengers_wagon_windows[2] = 2;
            SeatsInWagons.passengers_wagon_stations[2] = 0;
            SeatsInWagons.passengers_wagon_windows[3] = 3;
            SeatsInWagons.passengers_wagon_stations[3] = 0;
            SeatsInWagons.passengers_wagon_windows[4] = 4;
            SeatsInWagons.passengers_wagon_stations[4] = 0;
            SeatsInWagons.passengers_wagon_windows[5] = 5;
            SeatsInWagons.passengers_wagon_stations[5] = 0;
            SeatsInWagons.passengers_wagon_windows[6] = 6;
            SeatsInWagons.passengers_wagon_stations[6] = 0;

            for (int i = 0; i < wagons_windows.Length; i++)
            {
                Transform _pos = wagons_windows[i].transform;

                int head_type_id = SeatsInWagons.passengers_wagon_windows[i];
                if (head_type_id > -1)
                {
                    GameObject head = Instantiate(passengersHeads[head_type_id], _pos.position, transform.rotation);
                    heads.Add(head);
                    head.transform.SetParent(_pos);
                    head.GetComponent<FaceController>().station_ID = SeatsInWagons.passengers_wagon_stations[i];
                    head.GetComponent<FaceController>().window_ID = i;
                    stations.Add(head.GetComponent<FaceController>().station_ID);
                }
            }
        }
        // Sorting puts the smallest station id first and the loop counts its repeats. Example: ids
        // 2,0,2 sort to 0,2,2, giving station 0 with one passenger.
        stations.Sort();
        station_number = stations[0];

        station_icon.sprite = stations_icons[station_number];

        for (int i = 0; i < stations.Count; i++)
        {
            if (station_number == stations[i])
                pas_on_this_station++;
        }

        // Arrival plays now; the prompt plays 4 s later, and input is enabled once the prompt's
        // length has passed.
        ShowTrain();
        Invoke("PlaySound1", 4f);
    }

    void Update()
    {
        if (isPause)
            return;

        if (!landPassengers)
            return;

        // Once everyone is off, input is switched off and the train departs a second later; the
        // rest of this frame still runs.
        if (pas_on_this_station <= 0)
        {
            landPassengers = false;
            Invoke("TrainLeaves", 1f);
        }

        // The first still visible head bound for this stop gets a tip. ShowTicket2 resets the
        // timer even if a tip is already shown, so the hint returns about every 5 s.
        playeWaitingTime += Time.deltaTime;
		if(playeWaitingTime > 5)
        {
       	    for(int i = 0; i < heads.Count; i++)
            {
                if(heads[i].GetComponent<FaceController>().station_ID == station_number && heads[i].gameObject.activeInHierarchy)
                {
                    ShowTicket2(heads[i].transform, station_number);
                    break;
                }     
            }
        }

        
        	
        // A press clears drag state and stores the start point; tapping the station icon opens the
        // link for the current station.
        if (Input.GetMouseButtonDown(0))
        {
            playeWaitingTime = 0;
            face = null;
            faceContr = null;
            passenger = null;
            isMoved = false;
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 pos1s = new Vector2(pos.x, pos.y);
            pos1 = pos1s;
            Collider2D _col = Physics2D.OverlapPoint(pos1s);
            if (_col != null)
            {
                if (_col.name == "station_icon")
                {
                    StationIcon.instance.GoToLink(station_number);
                }
            }
        }
        
        if (Input.GetMouseButton(0))
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 pos2s = new Vector2(pos.x, pos.y);
            pos2 = pos2s;
            if (!isMoved)
			{
                // While the pointer hasn't moved, Update exits for this frame.
                if (pos1 == pos2)
                    return;
                else
                    isMoved = true;
            }

            // On the first moved frame, a head under the pointer is hidden and replaced by a full
            // passenger of its type with a destination tip. Later frames move that passenger with
            // the pointer.
            if (isMoved && face == null)
            {
				Collider2D[] cols = Physics2D.OverlapPointAll(pos2s);
               
                foreach (Collider2D _col in cols)
                {
					if (_col.GetComponent<Collider2D>().gameObject.tag == "face")
					{
						face = _col.transform;
						faceContr = face.GetComponent<FaceController>();
						window_ID = faceContr.window_ID;
						passenger = Instantiate(passengers[faceContr.type], face.position, transform.rotation);
						face.gameObject.SetActive(false);
						ShowTicket(passenger.transform, faceContr.station_ID);
						break;
					}
                }
            }
            else
                passenger.transform.position = pos2s;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // A release without movement is a tap: the tapped head shows its destination tip and
            // nothing else changes.
            if(!isMoved)
            {
               
				Vector3 _pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Vector2 _pos2 = new Vector2(_pos.x, _pos.y);
				Collider2D[] cols = Physics2D.OverlapPointAll(_pos2);
                foreach (Collider2D _col in cols)
                {
					if (_col.GetComponent<Collider2D>().gameObject.tag == "face")
					{
					    face = _col.transform;
					    faceContr = face.GetComponent<FaceController>();
                        ShowTicket2(face.transform, faceContr.station_ID);
						break;
					}
                }
                
                face = null;
                isMoved = false;
                return;
            }
            // A drag that never picked up a head ends here.
            if (passenger == null)
                return;

            bool isOnplatform = false;
            // The passenger's position, not the pointer's, is tested against platform colliders.
            Collider2D[] cols_ = Physics2D.OverlapPointAll(passenger.transform.position);
            foreach (Collider2D _col in cols_)
            {
                if (_col.GetComponent<Collider2D>().gameObject.tag == "platform")
                {
                    // Right stop: the seat is emptied in the shared lists so later scenes see it
                    // free and the count drops. A passenger above y = -3.7 is snapped to -3.5
                    // before walking off.
                    if (station_number == faceContr.station_ID)
                    {
                        SeatsInWagons.passengers_wagon_windows[window_ID] = -1;
                        SeatsInWagons.passengers_wagon_stations[window_ID] = -1;

                        pas_on_this_station--;
                        if (passenger.transform.position.y > -3.7)
                            passenger.transform.position = new Vector2(passenger.transform.position.x, -3.5f);
                        
                        passenger.GetComponent<Pas4Controller>().LandPassanger(passenger.transform.position);
                        if(Sound_4.instance.isSoundON)
                            AudioSource.PlayClipAtPoint(egey, Vector3.zero);
                    }
                    else
                    {
                        // Wrong stop: the passenger is removed, its head reappears in the window
                        // and a wrong-answer clip plays.
                        Destroy(passenger);
                        face.gameObject.SetActive(true);
                        Sound_4.instance.Sound2();
                    }
                    isOnplatform = true;
                }
            }
            // Anywhere off the platform, the head simply goes back without a sound.
            if (!isOnplatform)
            {
                Destroy(passenger);
                face.gameObject.SetActive(true);
            }

            face = null;
            faceContr = null;
            passenger = null;
            isMoved = false;
        }
    }

    /// <summary>
    /// The bubble plays every time, but at most one tip clone exists per parent, and each lasts 3
    /// s. The prefab's child icon is set before instantiating so the clone carries the right
    /// sprite.
    /// </summary>
    private void ShowTicket(Transform pos, int station_id)
    {
        playeWaitingTime = 0;
        if (Sound_4.instance.isSoundON)
            AudioSource.PlayClipAtPoint(bubble, Vector3.zero);

        if (pos.FindChild("scene4_tip(Clone)") != null)
            return;
        tip.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = stations_icons[station_id];
        GameObject _tip = Instantiate(tip, pos.position, transform.rotation);
        _tip.transform.SetParent(pos);
        Destroy(_tip, 3f);	
    }
    
	/// <summary>
	/// Works like ShowTicket with the tip2 prefab, for taps and idle hints on seated heads.
	/// </summary>
	private void ShowTicket2(Transform pos, int station_id)
    {
        playeWaitingTime = 0;
        if (Sound_4.instance.isSoundON)
            AudioSource.PlayClipAtPoint(bubble, Vector3.zero);

        if (pos.FindChild("tip_icon(Clone)") != null)
            return;	
        tip2.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = stations_icons[station_id];
        GameObject _tip = Instantiate(tip2, pos.position, transform.rotation);
        _tip.transform.SetParent(pos);
        Destroy(_tip, 3f);
    }

    private void ShowTrain()
    {
        trainAnim.wrapMode = WrapMode.Once;
        trainAnim.Play("train_1");

        if (Sound_4.instance.isSoundON)
            AudioSource.PlayClipAtPoint(train_stop, Vector3.zero);
    }

    /// <summary>
    /// The delay before input uses the clip's length even when sound is off.
    /// </summary>
    private void PlaySound1()
    {
        Sound_4.instance.Sound1();
        Invoke("LandPassengers", Sound_4.instance.startScene.length);
    }

    public void LandPassengers()
    {
        landPassengers = true;
    }

    /// <summary>
    /// Departure animation and sound; the scene ends 4 s later.
    /// </summary>
    private void TrainLeaves()
    {
        trainAnim.wrapMode = WrapMode.Once;
        trainAnim.Play("train_2");

        if (Sound_4.instance.isSoundON)
            AudioSource.PlayClipAtPoint(train_start, Vector3.zero);
        
        Invoke("EndScene4", 4f);
    }

    /// <summary>
    /// If any seat still holds a passenger, play returns to scene3. With every seat empty,
    /// preference key q is set to 1 when it reads 0, the closing clip plays and scene1 loads after
    /// its length.
    /// </summary>
    private void EndScene4()
    {
        bool isNotFull = false;
        for (int i = 0; i < wagons_windows.Length; i++)
        {
            int head_type_id = SeatsInWagons.passengers_wagon_windows[i];
            if (head_type_id > -1)
            {
                isNotFull = true;
            }
        }

        if (isNotFull)
            SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.scene3, SceneLoader.TransitionMethod.Default);
        else
        {
            int a = PlayerPrefs.GetInt("q");
            if (a == 0)
            {
                PlayerPrefs.SetInt("q", 1);
            }
            Sound_4.instance.Sound3();    
            Invoke("LoadScene1", Sound_4.instance.endScene.length);
        }
    }
    
    public void LoadScene1()
    {
        SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.scene1, SceneLoader.TransitionMethod.Default);
    }

    /// <summary>
    /// Pausing only gates Update; Invoke chains already scheduled still run.
    /// </summary>
    public void EnablePause()
    {
        isPause = true;
    }

    public void DisablePause()
    {
        isPause = false;
    }
}
