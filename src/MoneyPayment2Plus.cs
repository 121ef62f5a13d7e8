/*
 * Runs a tap-based change-giving round for the same target as the drag version, the passenger's
 * payment minus the ticket price. Start lays out the expected change as greedy counts of 10, 5, 2
 * and 1 and shows that many slot objects and their shadows. Each tap on an uncounted piece adds
 * its value through ChangeZdacha and moves the piece onto a free named slot, hiding that slot.
 * Reaching the exact target stops input, and ClosePanel ends the round.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MoneyPayment2Plus : MonoBehaviour {
	
	public Text moneyText;
	int howMuchWeGiven;
	int zdachaCount;
	public SpriteRenderer MoneyTextPanel;
	Transform money;
	bool isPaid;
	bool isForJuniorCategory;
	bool thisIsTooMuchSoundPlay;

	int tenCount;
	int fiveCount ;
	int twoCount;
	int oneCount;
	public GameObject[] ten;
	public GameObject[] five;
	public GameObject[] two;
	public GameObject[] one;
	/*
	 * Тени справа
	 */
	public GameObject[] ten_shadow;
	public GameObject[] five_shadow;
	public GameObject[] two_shadow;
	public GameObject[] one_shadow;

	/*
		Sounds
	*/
	public AudioClip[] billCount;
	public AudioClip[] coinDrop;

	void Start () {
		C_StartGoogle.f_HideBanner();
		howMuchWeGiven = 0;
		zdachaCount = Scene1Controller.howManyPassengerPaid - Scene1Controller.ticketPrice;
		moneyText.text = "" + howMuchWeGiven + " < " + zdachaCount;
		MoneyTextPanel.color = new Color32(255,255,255,255);
		isPaid = false;
		
		/*
		 * Это для детям
		 */
		if(Scene1Controller.ageCategory == 2)
			isForJuniorCategory = true;
		else
			isForJuniorCategory = false;
		/*
		 * Генерим сдачу
		 */
		int n = zdachaCount;
		isForJuniorCategory = true;
		// Greedy breakdown, largest first; e.g. 18 gives one ten (8 left), one five (3 left), one
		// two (1 left) and one one. After the tens, fives can be at most 1, twos at most 2 and
		// ones at most 1, so those arrays need only that many entries, while ten needs zdachaCount
		// / 10.
		if(isForJuniorCategory){
			if(n >= 10){
				tenCount = n /10;
				n -= 10*tenCount;
				
				if(tenCount > 0){
					for(int i = 0; i < tenCount; i++){
						ten[i].SetActive(true);
						ten_shadow[i].SetActive(true);
					}
				}
			}
			if(n >= 5){
				fiveCount = n / 5;
				n -= 5*fiveCount;
				
				if(fiveCount > 0){
					for(int i = 0; i < fiveCount; i++){
						five[i].SetActive(true);
						five_shadow[i].SetActive(true);
					}
				}
			}
			if(n >= 2){
				twoCount = n / 2;
				n -= 2*twoCount;
				
				if(twoCount > 0){
					for(int i = 0; i < twoCount; i++){
						two[i].SetActive(true);
						two_shadow[i].SetActive(true);
					}
				}
			}
			if(n >= 1){
				oneCount = n / 1;
				n -= 1*oneCount;
				
				if(oneCount > 0){
					for(int i = 0; i < oneCount; i++){
						one[i].SetActive(true);
						one_shadow[i].SetActive(true);
					}
				}
			}
		}
	}


	void Update () {
		
		if(isPaid)
			return;



		// Tapping replaces dragging: the first "money" collider under the pointer is handled once,
		// and the field is cleared at the end of the press.
		if(Input.GetMouseButtonDown(0)){
			Vector3 wp = GetWorldPositionOnPlane(Input.mousePosition,0f);
			Vector2 touchPos = new Vector2(wp.x, wp.y);
			
			Collider2D[] colliders = Physics2D.OverlapPointAll(touchPos);
			foreach(Collider2D h in colliders){
				if(h.GetComponent<Collider2D>().gameObject.tag == "money"){
					money = h.transform;
					break;
				}
			}

			if(money == null)
				return;

			// Pieces already on the table are ignored, so taps only ever add and the total never
			// decreases.
			if(!money.GetComponent<MoneyController>().isOnTable){
				money.GetComponent<MoneyController>().isOnTable = true;
				int n = money.GetComponent<MoneyController>().moneyValue;

				/*
				 * Money Sound
				*/
				if(Sound_1.instance.isSoundON){
					if (n < 5) {
						// Unlike the drag version, any clip from index 0 may play here.
						int n_1 = Random.Range (0, coinDrop.Length);
						AudioSource.PlayClipAtPoint (coinDrop [n_1], Vector3.zero);
					} else {
						int n_2 = Random.Range (0, billCount.Length);
						AudioSource.PlayClipAtPoint (billCount [n_2], Vector3.zero);
					}
				}

				ChangeZdacha(n);
				// GameObject.Find returns only active objects, so deactivating the matched slot
				// makes the next piece of that value land on another slot of the same name; any
				// value other than 10, 5 or 2 goes to a slot named 1.
				if(n == 10){ GameObject go = GameObject.Find("10"); money.position = go.transform.position; money.rotation = go.transform.rotation; go.SetActive(false); }
				else if(n == 5){ GameObject go = GameObject.Find("5"); money.position = go.transform.position; money.rotation = go.transform.rotation;go.SetActive(false); }
				else if(n == 2){ GameObject go = GameObject.Find("2"); money.position = go.transform.position; money.rotation =go.transform.rotation;go.SetActive(false); }
				else { GameObject go = GameObject.Find("1"); money.position = go.transform.position; money.rotation = go.transform.rotation;go.SetActive(false); }
			}
			money = null;
		}
		
		if(Input.GetMouseButton(0) && isForJuniorCategory)
			return;

	}

	/// <summary>
	/// Same total and display logic as the drag version; with no way to remove a piece, an
	/// overshoot stays red.
	/// </summary>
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
