using UnityEngine;

/// <summary>
/// A ticket office passenger: walks to the counter, hears the clerk name its station, waits for the
/// map and the payment, and walks away once the ticket is in its hand.
/// </summary>
public class PassengerController : MonoBehaviour {

	public int type;
	public bool stage_2;
	public bool stage_4;
	public bool stage_5;

	public Vector2 counterPos;
	public Vector2 exitPos;
	public float speed = 4f;

	private Scene1Controller sc1Contr;
	private int station;
	// 0 walks in, 1 waits for the cashier's question, 2 for the fare, 3 for the ticket, 4 walks away.
	private int step;

	void Start () {
		sc1Contr = GameObject.Find("Main Camera").GetComponent<Scene1Controller>();
		station = sc1Contr.stationNumber;
		step = 0;
	}

	void Update () {
		if (step == 0 && Walk(counterPos)) {
			step = 1;
			ClerkSpeaks();
		}
		else if (step == 1 && stage_2) {
			step = 2;
			sc1Contr.map.mapIsActivated = true;
			sc1Contr.ShowTip();
		}
		else if (step == 2 && stage_4) {
			step = 3;
			sc1Contr.OpenPaymentPanel();
		}
		else if (step == 3 && stage_5) {
			step = 4;
		}
		else if (step == 4 && Walk(exitPos)) {
			step = 5;
			sc1Contr.SpawnNextCharacter();
			Destroy(gameObject);
		}
	}

	bool Walk(Vector2 target) {
		transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
		return (Vector2)transform.position == target;
	}

	void ClerkSpeaks() {
		if (Sound_1.instance.currentLanguage != "es") {
			Sound_1.instance.Sound2();
			Invoke("SayStation", Sound_1.instance.passengerWantToBuy.length);
			return;
		}
		// The station grouping of PeppaController.PlaySound1: 1 for 3, 9 and 10; 3 for 0, 2, 4 to 8
		// and 11; 2 for any other.
		int group = 2;
		if (station == 3 || station == 9 || station == 10)
			group = 1;
		else if (station == 0 || station == 2 || (station >= 4 && station <= 8) || station == 11)
			group = 3;
		AudioClip[] lines = { Sound_1.instance.passengerWantToBuy_es_1, Sound_1.instance.passengerWantToBuy_es_2, Sound_1.instance.passengerWantToBuy_es_3 };
		Sound_1.instance.ESSound1(group);
		Invoke("SayStation", lines[group - 1].length);
	}

	void SayStation() {
		Sound_1.instance.Sound3(station);
		Invoke("CashierSpeaks", Sound_1.instance.stations[station].length);
	}

	void CashierSpeaks() {
		sc1Contr.peppaContr.PlaySound1(station);
	}
}
