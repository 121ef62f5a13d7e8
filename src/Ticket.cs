/*
 * Flies a ticket sprite from its spawn point to the hand of the object tagged "Pas", shrinking it
 * on the way. It then shows the matching icon on that hand, sets the passenger's stage_5 and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Ticket : MonoBehaviour {

	public Sprite[] ticket_icons;

	public int ticketType = 0;

	private Vector2 otKyda;
	private Vector2 kyda;
	
	private float startTime;
	private float t;

	private GameObject pas;
	private Transform ticket;

	void Start () {
		otKyda = transform.position;
		pas = GameObject.FindWithTag ("Pas");
        ticket = pas.transform.Find("Telo/Ruka_1/ticket");
        kyda = new Vector2(ticket.transform.position.x,ticket.transform.position.y+0.1f);

		Invoke ("StartMove",1f);
	}

	void StartMove(){
		t = 0;
		startTime = Time.time;
		StartCoroutine ("MoveTarget");
	}

	IEnumerator MoveTarget(){
		// t reaches 1 after 0.5 s, and the loop runs on to 1.1 while Lerp clamps the position at
		// the target.
		while(t < 1.1f){
			t = (Time.time - startTime) / 0.5f;
			transform.position = Vector2.Lerp (otKyda, kyda, t);
			transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (0.3f, 0.3f, 1f), Time.deltaTime);
			yield return null;
		}
        ticket.GetComponent<SpriteRenderer>().sprite = ticket_icons[ticketType];
		pas.GetComponent<PassengerController>().stage_5 = true;
		Destroy (this.gameObject);
	}

}
