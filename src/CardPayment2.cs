/*
 * Runs a card-payment panel where the player types a three-digit PIN. Start hides the banner,
 * picks a random PIN, shows it on the table text and clears the display. TerminalButton appends
 * each digit and locks input once three digits are entered. A match turns the background green,
 * plays one of two praise clips at random and calls ClosePanel when the clip ends. A mismatch
 * shows red "error", and Reset re-enables input after two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardPayment2 : MonoBehaviour {

	public Text cardText;
	public Text pinOnTableText;
	public Image cardTextBg;
	int pin;
	int enteredPin;
	bool disabled;
	public AudioClip button_sound;

	// Use this for initialization
	void Start () {
		C_StartGoogle.f_HideBanner();
		// The int overload of Random.Range excludes the maximum, so the PIN is 100 to 998 and
		// always has three digits, matching the length check in TerminalButton.
		pin = Random.Range(100, 999);
		pinOnTableText.text = "" + pin;
		Reset();
	}
	
	public void TerminalButton(int number)
	{
		if (Sound_1.instance.isSoundON)
		{
			AudioSource.PlayClipAtPoint(button_sound, Vector3.zero);
		}

		// The click sound plays before this check, so presses made while input is locked are still
		// heard but do not change the display.
		if (disabled)
		{
			return;
		}
		cardText.text = "" + cardText.text + "" + number;
		if (cardText.text.Length >= 3)
		{
			disabled = true;
			int enteredPin = int.Parse(cardText.text);
			if (enteredPin == pin)
			{
				cardTextBg.color = new Color32(0, 255, 23, 255);
				if (Random.value > .5f)
				{
					Sound_1.instance.Sound12();
					Invoke("ClosePanel", Sound_1.instance.wellDonePeppa_1.length);
				}
				else
				{
                    Sound_1.instance.Sound13();
                    Invoke("ClosePanel", Sound_1.instance.wellDonePeppa_2.length);
				}
			}
			else
			{
				cardTextBg.color = new Color32(255, 0, 0, 255);
				cardText.text = "error";
				Invoke("Reset", 2);
			}
		}	
	}

	void Reset()
	{
		cardText.text = "";
		cardTextBg.color = new Color32(255, 255, 255, 255);
		disabled = false;
	}

	void ClosePanel()
	{
		TrainGudok.instance.isEnabled = true;
		C_StartGoogle.f_ShowBanner();
		GameObject.Find("Main Camera").GetComponent<Scene1Controller>().SpawTicket();
		Destroy(this.gameObject);
	}
}
