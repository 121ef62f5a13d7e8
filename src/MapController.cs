using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The ticket office map: once the cashier has asked, a tap opens the big map; the passenger's
/// station closes it and puts the price on the cash machine, any other shows the hint again.
/// </summary>
public class MapController : MonoBehaviour {

	public bool mapIsOpen;
	public bool mapIsActivated;

	public GameObject bigMap;
	// The stations of the big map, in the order of Scene1Controller.tip_icons.
	public GameObject[] stations;
	public Text cashMachineText;

	private Scene1Controller sc1Contr;

	void Start () {
		sc1Contr = GameObject.Find("Main Camera").GetComponent<Scene1Controller>();
	}

	void Update () {
		if (!mapIsOpen || !Input.GetMouseButtonDown(0))
			return;

		Vector2 mousePos = sc1Contr.GetWorldPositionOnPlane(Input.mousePosition, 0);
		foreach (Collider2D col in Physics2D.OverlapPointAll(mousePos)) {
			int station = Array.IndexOf(stations, col.gameObject);
			if (station >= 0) {
				ChooseStation(station);
				break;
			}
		}
	}

	public void ClickTeMap() {
		// ShowMap may call this after the child has opened the map already.
		if (!mapIsActivated || mapIsOpen)
			return;
		mapIsOpen = true;
		bigMap.SetActive(true);
	}

	void ChooseStation(int station) {
		if (station != sc1Contr.stationNumber) {
			sc1Contr.ShowTip();
			return;
		}
		mapIsOpen = false;
		mapIsActivated = false;
		bigMap.SetActive(false);
		cashMachineText.text = "" + Scene1Controller.ticketPrice;
		sc1Contr.isPassengerBuyTheTicket = true;
		sc1Contr.peppaContr.PlaySound3();
	}

	public void ClearTextOnCashMachine() {
		cashMachineText.text = "";
	}
}
