/*
 * Runs a drag-and-drop change-giving round: the player drags pieces tagged "money" onto a
 * "money_table" area until their total matches zdachaCount, the passenger's payment minus the
 * ticket price. Update moves one held piece through press, drag and release, and ChangeZdacha
 * keeps the total, comparison text and panel colour in step. An exact match sets isPaid, which
 * stops input, and ClosePanel then returns control to the scene and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MoneyPayment : MonoBehaviour {

	public Text moneyText;
	int howMuchWeGiven;
	int zdachaCount;
	public SpriteRenderer MoneyTextPanel;
	Transform money;
	bool isPaid;
	bool thisIsTooMuchSoundPlay;
	/*
		Sounds
	*/
	public AudioClip[] billCount;
	public AudioClip[] coinDrop;

	void Start () {
		C_StartGoogle.f_HideBanner();
		howMuchWeGiven = 0;
		// For example a payment of 20 on a ticket price of 13 gives 7.
		zdachaCount = Scene1Controller.howManyPassengerPaid - Scene1Controller.ticketPrice;
		moneyText.text = "" + howMuchWeGiven + " < " + zdachaCount;
		MoneyTextPanel.color = new Color32(255,255,255,255);
		isPaid = false;
	}


	void Update () {

		if(isPaid)
			return;

		// The first "money" collider under the pointer becomes the held piece and plays clip 0 as
		// a pickup sound; values below 5 count as coins.
		if(Input.GetMouseButtonDown(0)){
			Vector3 wp = GetWorldPositionOnPlane(Input.mousePosition,0f);
			Vector2 touchPos = new Vector2(wp.x, wp.y);
			
			Collider2D[] colliders = Physics2D.OverlapPointAll(touchPos);
			foreach(Collider2D h in colliders){
				if(h.GetComponent<Collider2D>().gameObject.tag == "money"){
					money = h.transform;

					/*
					 * money_sound
					*/
					int n_2 = money.GetComponent<MoneyController>().moneyValue;
					if(Sound_1.instance.isSoundON){
						if (n_2 < 5) {
							AudioSource.PlayClipAtPoint (coinDrop [0], Vector3.zero);
						} else {
							AudioSource.PlayClipAtPoint (billCount [0], Vector3.zero);
						}
					}
					break;
				}
			}
		}

		if(Input.GetMouseButton(0)){
			if(money == null)
				return;
			Vector3 wp = GetWorldPositionOnPlane(Input.mousePosition,0f);
			Vector2 touchPos = new Vector2(wp.x, wp.y);
			if(money != null)
				money.transform.position = touchPos;
		}

		if(Input.GetMouseButtonUp(0)){
			if(money == null)
				return;
			bool isOnMoneyTable = false;

			// The piece's position, not the pointer's, decides whether it landed on the table.
			Collider2D[] colliders = Physics2D.OverlapPointAll(money.transform.position);
			foreach(Collider2D h in colliders){
				if(h.GetComponent<Collider2D>().gameObject.tag == "money_table"){
					isOnMoneyTable = true;
				}
			}

			// isOnTable counts each piece at most once: moving it within the table changes
			// nothing, while dropping it off subtracts its value and snaps it back to
			// moneyStartPos.
			if(isOnMoneyTable){
				if(!money.GetComponent<MoneyController>().isOnTable){
					money.GetComponent<MoneyController>().isOnTable = true;
					ChangeZdacha(money.GetComponent<MoneyController>().moneyValue);
				}
			}else{
				if(money.GetComponent<MoneyController>().isOnTable){
					ChangeZdacha(-money.GetComponent<MoneyController>().moneyValue);
					money.GetComponent<MoneyController>().isOnTable = false;
				}
				money.position = money.GetComponent<MoneyController>().moneyStartPos;
			}

			/*
			 * Money Sound
			*/
			int n = money.GetComponent<MoneyController>().moneyValue;
			if(Sound_1.instance.isSoundON){
				if (n < 5) {
					// Integer Random.Range excludes its upper bound, so drop sounds come from
					// index 1 upward, leaving index 0 for pickup.
					int n_1 = Random.Range (1, coinDrop.Length);
					AudioSource.PlayClipAtPoint (coinDrop [n_1], Vector3.zero);
				} else {
					int n_1 = Random.Range (1, billCount.Length);
					AudioSource.PlayClipAtPoint (billCount [n_1], Vector3.zero);
				}
			}


			money = null;
		}

	}
	
	void ChangeZdacha(int count){
		howMuchWeGiven += count;
		if(howMuchWeGiven < zdachaCount){
			moneyText.text = "" + howMuchWeGiven + " < " + zdachaCount;
			MoneyTextPanel.color = new Color32(255,255,255,255);
		}
		
		if(howMuchWeGiven == zdachaCount){
			isPaid = true;
			moneyText.text = "" + howMuchWeGiven + " = " + zdachaCount;
			MoneyTextPanel.color = new Color32(0,255,23,255);
			Debug.Log("оплачено");
			if(Random.value > 0.5f){
				Sound_1.instance.Sound12();
				Invoke("ClosePanel",Sound_1.instance.wellDonePeppa_1.length);
			}else{
				Sound_1.instance.Sound13();
				Invoke("ClosePanel",Sound_1.instance.wellDonePeppa_2.length);
			}
		}
		
		if(howMuchWeGiven > zdachaCount){
			moneyText.text = "" + howMuchWeGiven + " > " + zdachaCount;
			MoneyTextPanel.color = new Color32(255,0,0,255);
			Debug.Log("Это слишком много");

			// Only additions play the warning, and thisIsTooMuchSoundPlay blocks a replay until
			// TooMuchSound clears it after the clip's length.
			if(count > 0 && !thisIsTooMuchSoundPlay){
				thisIsTooMuchSoundPlay = true;
				Sound_1.instance.Sound11();
				Invoke("TooMuchSound", Sound_1.instance.thisIsTooMuch.length);
			}
		}
	}

	void ClosePanel(){
		TrainGudok.instance.isEnabled = true;
		C_StartGoogle.f_ShowBanner();
		GameObject.Find("Main Camera").GetComponent<Scene1Controller>().SpawTicket();
		Destroy(gameObject);
	}

	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z) 
	{
		
		// Intersects a ray through the screen point with the plane z = given.
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
		float distance;
		xy.Raycast(ray, out distance);
		return ray.GetPoint(distance);
	}

	void TooMuchSound(){
		thisIsTooMuchSoundPlay = false;
	}

}
