/*
 * Runs a timed ticket-selling scene in which passengers appear one at a time, each with a random
 * destination, payment method and ticket type. Start resets pause state and the shared
 * SeatsInWagons lists, then starts a chain of Invoke calls that ends in the first
 * SpawnNextCharacter. For each passenger, OpenPaymentPanel shows the matching payment prefab,
 * SpawTicket shows the destination tip, and SpawTicket2 hands out the ticket and records it.
 * Update handles clicks on the train and the map and runs the countdown clock. Once the passenger
 * list is empty or time has run out, the next spawn request calls EndScene, which loads scene2.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

public class Scene1Controller : MonoBehaviour {
    /// <summary>
    /// Prefabs still to appear; each spawn removes its prefab, so no passenger appears twice and an
    /// empty list ends the scene.
    /// </summary>
    public List<GameObject> passengers_list = new List<GameObject>();
    public float StartDelay = 2f;
    public GameObject[] tickets;
    public Vector2 spawnPos;
    public int stationNumber;
    public GameObject paymentPanel_1;
    public GameObject paymentPanel_2;
    public GameObject paymentPanel_3;
    public GameObject paymentPanel_4;
    public static int ticketPrice;
    private int paymentType;
    public static int howManyPassengerPaid;
    /// <summary>
    /// Twelve slots in groups of three map to ticket types 0–3, so each type is handed out at most
    /// three times per scene.
    /// </summary>
    List<bool> ticket_slots = new List<bool>();
    private int ticketsCount;
    private int passengerType;
    public MapController map;

    /// <summary>
    /// Seconds left on the clock; it also sets the arrow speed and fill rate in Start.
    /// </summary>
    public float time;
    public float clockAlarmTime;
    private float AttentionDelay;
    private bool isScene1Over;
    private float clockArrowSpeed;
    private float clockArrowPos;
    private float clockAnimDelay;
    public Image clockFillArea;
    private float clockFillAreaSpeed;
    public GameObject clockArrow;
    public Animation clockAnim;
    public AudioClip clock_beep;
    public Sprite[] tip_icons;
    public GameObject tip;
    [HideInInspector] public bool isPassengerBuyTheTicket;
    private GameObject theTip;
    public PeppaController peppaContr;
    public int ticketType;
    public static int ageCategory;

    private bool isPause;
    public AudioClip train_stop;

    void Start() {
        // Time.timeScale and AudioListener.pause are global and outlive a scene, so a pause left
        // on by an earlier scene is undone here.
        AudioController.Release();
        isPause = false;
        if (Time.timeScale == 0)
            Time.timeScale = 1;
        if (AudioListener.pause)
            AudioListener.pause = false;

        // Players with no saved age category default to 4; only category 2 changes behaviour in
        // this class.
        if (!PlayerPrefs.HasKey("age_category"))
            PlayerPrefs.SetInt("age_category", 4);

        ageCategory = PlayerPrefs.GetInt("age_category");

        for (int i = 0; i < 12; i++)
            ticket_slots.Add(false);

        if (Sound_1.instance.isSoundON)
            AudioSource.PlayClipAtPoint(train_stop, Vector3.zero);

        // Each step of the intro chain is started by name with Invoke, so renaming StarScene,
        // MakeBigGudok, PeppaSound0 or SpawnNextCharacter silently breaks the chain.
        Invoke("StarScene", StartDelay);

        // Обнуление
        SeatsInWagons.passengers.Clear();
        SeatsInWagons.tickets.Clear();
        SeatsInWagons.stations.Clear();

        clockArrowPos = 0;
        // The arrow must turn a full circle over the whole time; with time 120 this gives -3
        // degrees per second (negative turns it clockwise).
        clockArrowSpeed = (-1) * (360 / time);
        isScene1Over = false;

        // The fill area gains 1 over the full time; with time 120 that is about 0.0083 per second.
        clockFillAreaSpeed = 1 / time;

        isPassengerBuyTheTicket = false;

        AttentionDelay = 60;
    }

    void Update() {
        // While paused nothing here runs, including the clock, but Invoke calls already scheduled
        // still fire.
        if (isPause) return;

        if (Input.GetMouseButtonDown(0)) {
            Vector2 mousePos = GetWorldPositionOnPlane(Input.mousePosition, 0);
            

            Collider2D targetObjects = Physics2D.OverlapPoint(mousePos);

            // The horn click is ignored while the map is open.
            if (targetObjects != null && targetObjects.name == "train" && !map.mapIsOpen)
                TrainGudok.instance.Gudok();





            Collider2D[] cols = Physics2D.OverlapPointAll(mousePos);
                foreach (Collider2D col in cols) 
                    if (col.GetComponent<Collider2D>().gameObject.tag == "map") {
                        map.ClickTeMap();
                        break;
                    }
        }


        // Clicks are still handled after time runs out; only the clock and reminder logic below
        // stop.
        if (isScene1Over) return;

        // A reminder sound first plays after 60 seconds, then every 120 seconds while more than
        // 230 seconds remain, or every 100 seconds otherwise. Once time is 59 or less no more
        // reminders play.
        if (AttentionDelay > 0)
            AttentionDelay -= Time.deltaTime;
        else
            if (time > 59) {
                if (time > 230)
                    AttentionDelay = 120;
                else
                    AttentionDelay = 100;

                Sound_1.instance.Sound30(time);
            }


        if (time > 0) {
            time -= Time.deltaTime;

            clockArrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, clockArrowPos));
            clockArrowPos += clockArrowSpeed * Time.deltaTime;

            clockFillArea.fillAmount += clockFillAreaSpeed * Time.deltaTime;

            if (time < clockAlarmTime) {
                AnimClock();

            }
        }
        else {
            // When time reaches zero, the clock animation stops and isScene1Over makes the next
            // SpawnNextCharacter end the scene.
            if (clockAnim.isPlaying)
                clockAnim.Stop();

            isScene1Over = true;
        }
    }

    void StarScene() {
        Invoke("MakeBigGudok", 4);
    }

    void MakeBigGudok() {
        TrainGudok.instance.MakeBigGudok();
        Invoke("PeppaSound0", 2.5f);
    }

    void PeppaSound0() {
        peppaContr.PlaySound0();
        Invoke("SpawnNextCharacter", Sound_1.instance.startScene.length);
    }


    public void SpawnNextCharacter() {
        if (passengers_list.Count == 0) {

            EndScene();

            return;
        }

        // A passenger already on screen finishes, but no new one is spawned after time runs out.
        if (isScene1Over) {
            EndScene();
            return;
        }
        isPassengerBuyTheTicket = false;

        // The last stop is saved in PlayerPrefs, so the same destination is never drawn twice in a
        // row, even across scenes or sessions.
        if (!PlayerPrefs.HasKey("previous_stop")) {
            PlayerPrefs.SetInt("previous_stop", -1);
        }

        int previous_stop = PlayerPrefs.GetInt("previous_stop");

        do {
            stationNumber = Random.Range(0, tip_icons.Length);
        } while (stationNumber == previous_stop);

        PlayerPrefs.SetInt("previous_stop", stationNumber);

        // Destinations are indexed from 0, so the price runs from 1 up to the number of tip icons.
        ticketPrice = stationNumber + 1;

        // Two separate draws: about 60% card; of the remaining 40%, about one in ten needs no
        // payment (about 4% overall), and the rest pays in coins (about 36%).
        if (Random.value > 0.4f)
            paymentType = 2;       //карта
        else if (Random.value > 0.9f)
            paymentType = 3;      //ничего платить не нужно
        else {
            paymentType = 1;       //монеты 
            if(ticketPrice <= 5)
                howManyPassengerPaid = 20;
            else if (ticketPrice <= 10)
                howManyPassengerPaid = 20;
            else if (ticketPrice <= 20)
                howManyPassengerPaid = 20;
        }

        // Repeating the previous payment type is avoided: coins become card, and card or
        // no-payment become coins, so no-payment never happens twice in a row.
        if(paymentType == SeatsInWagons.previousPaymentType) {
            if (paymentType == 1)
                paymentType = 2;   //карта
            else {
                paymentType = 1;   //монеты
                if (ticketPrice <= 5)
                    howManyPassengerPaid = 20;
                else if (ticketPrice <= 10)
                    howManyPassengerPaid = 20;
                else if (ticketPrice <= 20)
                    howManyPassengerPaid = 20;
            }
        }

        // Stored in static state so the no-repeat rule also holds for the first passenger after a
        // scene reload.
        SeatsInWagons.previousPaymentType = paymentType;


        int randomPassengerID = Random.Range(0, passengers_list.Count);
        // The type is read from the prefab before it is removed from the list.
        passengerType = passengers_list[randomPassengerID].GetComponent<PassengerController>().type;
        Instantiate(passengers_list[randomPassengerID], spawnPos, transform.rotation);
        passengers_list.RemoveAt(randomPassengerID);
        

        GetTicketType();
        
    }

    public void OpenPaymentPanel() {

        // Clicks on the train make no sound during payment.
        TrainGudok.instance.isEnabled = false;

        if (paymentType == 1) {
            Sound_1.instance.Sound8(howManyPassengerPaid);
            Debug.Log("Оплата " + howManyPassengerPaid + " монет");
            // открыть панель оплаты монетами
            if (ageCategory == 2)
                Instantiate(paymentPanel_4, new Vector3(0, -1.2f, 0), transform.rotation);
            else
                Instantiate(paymentPanel_1, new Vector3(0, -1.2f, 0), transform.rotation);
        }

        if (paymentType == 2) {
            Sound_1.instance.Sound7();
            // открыть панель оплаты картой
            if (ageCategory == 2)
                Instantiate(paymentPanel_3, new Vector3(0, -1.2f, 0), transform.rotation);
            else
                Instantiate(paymentPanel_2, new Vector3(0, -1.2f, 0), transform.rotation);

        }

        if (paymentType == 3) {
            Sound_1.instance.Sound10();
            // With nothing to pay no panel opens; the ticket step starts as soon as the spoken
            // clip ends.
            Invoke("SpawTicket", Sound_1.instance.noChange.length);
        }
    }

    public void SpawTicket() {
        // Shows the destination tip and plays the line for ticketType chosen when the passenger
        // spawned; the ticket object itself comes later from SpawTicket2.
        map.ClearTextOnCashMachine();
        ShowTip();
        peppaContr.PlaySound4(ticketType);
    }

    public void SpawTicket2() {
        Instantiate(tickets[ticketType], new Vector2(0,0), transform.rotation);
        // The three SeatsInWagons lists are always appended together, so one index gives one
        // passenger's type, ticket and station.
        SavePassenger(passengerType, ticketType);
    }

    public void SavePassenger(int p_Type, int t_Type) {
        SeatsInWagons.passengers.Add(p_Type);
        SeatsInWagons.tickets.Add(t_Type);
        SeatsInWagons.stations.Add(stationNumber);
    }

    private void AnimClock() {
        // While the alarm window is active, the clock animation restarts once per second.
        if (clockAnimDelay > 0) {
            clockAnimDelay -= Time.deltaTime;
        }
        else {
            clockAnimDelay = 1;
            clockAnim.Play("ClockAnimation");
        }
    }

    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z) {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        // Intersects the click ray with the plane at depth z and returns that world point, so 2D
        // overlap tests work with a perspective camera.
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    public void ShowTip() {
        // Once the passenger has the ticket, any tip still shown is removed instead of a new one
        // being made.
        if (isPassengerBuyTheTicket) {
            if (theTip != null)
                Destroy(theTip);
            return;
        }

        // Only one tip is shown at a time; each lasts three seconds.
        if (theTip != null) return;

        // The icon is set on the prefab's child before it is copied, so the new tip shows the
        // current station.
        tip.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = tip_icons[stationNumber];
        theTip = Instantiate(tip, new Vector2(0, -3), transform.rotation);
        Destroy(theTip, 3);

        // For age category 2 with the map activated, the map opens after the tip expires.
        if (ageCategory == 2 && map.mapIsActivated)
            Invoke("ShowMap", 3);
    }

    private void GetTicketType() {
        bool ticket_found = false;
        ticketType = 0;

        // The search starts at a random slot from 0 to 10. For example, if it starts at 7, slot 7
        // is taken and slot 8 is free, slot 8 is used and the ticket type is 2.
        int random_number = Random.Range(0, 11);
        
        for (int i = random_number; i < ticket_slots.Count; i++) {
            if (!ticket_slots[i]) {
                ticket_slots[i] = true;
                if (i < 3)
                    ticketType = 0;
                else
                    if (i > 2 && i < 6)
                        ticketType = 1;
                    else
                        if (i > 5 && i < 9)
                            ticketType = 2;
                        else
                            ticketType = 3;

                ticket_found = true;
                // Moving i past the end stops the search after the first free slot.
                i = ticket_slots.Count;
            }
        }

        // If no slot from the start point to the end is free, the search wraps around to the slots
        // before it. If all twelve are taken, ticketType stays 0.
        if (!ticket_found) 
            for (int i = 0; i < random_number; i++) {
                if (!ticket_slots[i]) {
                    ticket_slots[i] = true;
                    if (i < 3)
                        ticketType = 0;
                    else
                        if (i > 2 && i < 6)
                            ticketType = 1;
                        else
                            if (i > 5 && i < 9)
                                ticketType = 2;
                            else
                                ticketType = 3;

                    ticket_found = true;
                    i = random_number;
                }
            }
    }

    private void EndScene() {
        Sound_1.instance.Sound20();
        Invoke("LoadNextScene", Sound_1.instance.endScene.length);
    }

    private void LoadNextScene() {
        // Calls C_StartGoogle.f_ShowInter, then switches to scene2 with the default transition.
        C_StartGoogle.f_ShowInter();
        SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.scene2, SceneLoader.TransitionMethod.Default, -1);
    }

    void ShowMap() {
        map.ClickTeMap();
    }

    // При входящем звонке, сообщении и пр. отключать игру
    public void EnablePause() { isPause = true; }
    public void DisablePause() { isPause = false; }
}

/// <summary>
/// Data shared across scenes: static fields keep this scene's passenger records so the next scene
/// can read them.
/// </summary>
public static class SeatsInWagons {
    public static int numberOfPassengers;
    public static List<int> passengers = new List<int>();
    public static List<int> tickets = new List<int>();
    public static List<int> stations = new List<int>();
    public static List<int> passengers_wagon_windows = new List<int>();
    public static List<int> passengers_wagon_stations = new List<int>();

    public static int previousPaymentType;
}
