/*
 * Loads the voice clips for the railway-station scene from Resources and plays them when other
 * scripts call it through the static instance. Start reads the sound and language preferences. It
 * then fills the single clips and the indexed lists from folders named after the language. For
 * "es" it loads three variants of three phrases in place of the single clip. Each public play
 * method returns at once while sound is off. The countdown chain passes through Invoke and the
 * shared minutesLeft field, and it plays on this object's own AudioSource.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sound_1 : MonoBehaviour {
	
	/// <summary>
	/// Start fills this from Resources, so it is hidden from the Inspector.
	/// </summary>
	[HideInInspector]
	public AudioClip startScene;
	public AudioClip passengerWantToBuy;
	/// <summary>
	/// Holds twelve station clips in the order Start adds them, and Sound3 uses station_id as the
	/// index into it.
	/// </summary>
	public List<AudioClip> stations = new List<AudioClip>();
	public AudioClip peppaSay_1;
	/// <summary>
	/// Holds the same twelve stations in the same order from the other voice folder, so Sound5 can
	/// index it with the same station_id as stations.
	/// </summary>
	public List<AudioClip> stationsPeppaVoice = new List<AudioClip>();
    public AudioClip peppaSay_2;
	public AudioClip cardPayment;
	public AudioClip noChange;
	public AudioClip coins20;
	public AudioClip coins50;
	public AudioClip needToGiveChange;
	public AudioClip wellDonePeppa_1;
	public AudioClip wellDonePeppa_2;
	public AudioClip thisIsTooMuch;
	
	public AudioClip dearPassenger;
	public List<AudioClip> tickets = new List<AudioClip>();
	public AudioClip goToWagon;
	public AudioClip repeatedMessage;
	/// <summary>
	/// Holds the number clips for one to four and is filled only by Start; Sound31 reads index
	/// minutesLeft - 1.
	/// </summary>
	private List<AudioClip> minutes = new List<AudioClip>();
	public AudioClip minutes_1;
	public AudioClip minutes_2;
	public AudioClip endScene;

	/// <summary>
	/// Holds the code read from PlayerPrefs in Start, and it forms both the top folder and the
	/// file-name suffix of each clip path.
	/// </summary>
	public string currentLanguage;

	/// <summary>
	/// Sound30 sets this and the Invoked Sound31 and Sound32 read it later, so a new Sound30 call
	/// during a countdown changes what the pending steps pick.
	/// </summary>
	private int minutesLeft;
	public static Sound_1 instance { get; private set; }
	
	
	void Awake()
	{
		// Other scripts, such as TrainGudok, read isSoundON through this; each Awake overwrites
		// it, so the last one to run wins.
		instance = this;
	}

    /// <summary>
    /// Loaded only when the language is "es"; ESSound1 to ESSound3 choose among them by type.
    /// </summary>
    public AudioClip passengerWantToBuy_es_1, passengerWantToBuy_es_2, passengerWantToBuy_es_3;
    public AudioClip peppaSay_1_es_1, peppaSay_1_es_2, peppaSay_1_es_3;
	public AudioClip dearPassenger_es_1, dearPassenger_es_2, dearPassenger_es_3;

	AudioSource audio;

	/// <summary>
	/// Set from "sound_is_on" in Start; each public play method checks it, and TrainGudok checks it
	/// through instance.
	/// </summary>
	public bool isSoundON;
	public bool isMusicON;

	/// <summary>
	/// Start sets this background source's volume to 1 or 0 from the sound preference.
	/// </summary>
	public AudioSource bg_sound;
    
	void Start(){
		// PlayerPrefs.GetInt gives 0 for a missing key, so sound stays off until the key holds 1.
		if(PlayerPrefs.GetInt("sound_is_on") == 1){
			isSoundON = true;
			bg_sound.volume = 1;
		}else{
			isSoundON = false;
			bg_sound.volume = 0;
		}

		// Only stored here, under the same 0-when-missing rule as the sound flag.
		if(PlayerPrefs.GetInt("music_is_on") == 1){
			isMusicON = true;
		}else{
			isMusicON = false;
		}

		audio = GetComponent<AudioSource>();
		// Saves "ru" on first run, so this read and later ones find the same value.
		if(!PlayerPrefs.HasKey("currentLanguage")){
			PlayerPrefs.SetString("currentLanguage","ru");
		}
		currentLanguage = PlayerPrefs.GetString("currentLanguage");

        // Resources.Load yields null for a missing path, and the as-cast yields null for an asset
        // that is not a clip, so a file absent for one language leaves its field null.
        startScene = Resources.Load (""+currentLanguage+"/scene1/hp - Dear passengers Come to the cashier - "+currentLanguage) as AudioClip;
        
        // For "es" the phrase comes as three files that ESSound1 picks between, and the single
        // passengerWantToBuy is not loaded.
        if(currentLanguage == "es")
        {
            passengerWantToBuy_es_1 = Resources.Load ("" + currentLanguage + "/scene1/special_sp/hp - Pepa! This passenger wants to buy a ticket to the_F") as AudioClip;
            passengerWantToBuy_es_2 = Resources.Load ("" + currentLanguage + "/scene1/special_sp/hp - Pepa! This passenger wants to buy a ticket to the_S") as AudioClip;
            passengerWantToBuy_es_3 = Resources.Load ("" + currentLanguage + "/scene1/special_sp/hp - Pepa! This passenger wants to buy a ticket to the_M") as AudioClip;
        } else {
            passengerWantToBuy = Resources.Load (""+currentLanguage+"/scene1/dh - Pepa! This passenger wants to buy a railway station ticket to___ - "+currentLanguage) as AudioClip;
        }

		// Add appends to whatever the list already holds, so the first clip added here is index 0
		// only if the list was empty before Start.
		stations.Add (Resources.Load (""+currentLanguage+"/scene1/stations_dh/dh - ___ Amusement park - "+currentLanguage) as AudioClip);
		stations.Add (Resources.Load (""+currentLanguage+"/scene1/stations_dh/dh - ___ School and kindergarten - "+currentLanguage) as AudioClip);
		stations.Add (Resources.Load (""+currentLanguage+"/scene1/stations_dh/dh - ___ Science Lab - "+currentLanguage) as AudioClip);
		stations.Add (Resources.Load (""+currentLanguage+"/scene1/stations_dh/dh - ___Farm - "+currentLanguage) as AudioClip);
		stations.Add (Resources.Load (""+currentLanguage+"/scene1/stations_dh/dh - ___Aquapark - "+currentLanguage) as AudioClip);
		stations.Add (Resources.Load (""+currentLanguage+"/scene1/stations_dh/dh - ___Port - "+currentLanguage) as AudioClip);
		stations.Add (Resources.Load (""+currentLanguage+"/scene1/stations_dh/dh - ___Supermarket - "+currentLanguage) as AudioClip);
		stations.Add (Resources.Load (""+currentLanguage+"/scene1/stations_dh/dh - ___Airport - "+currentLanguage) as AudioClip);
		stations.Add (Resources.Load (""+currentLanguage+"/scene1/stations_dh/dh - ___Zoo - "+currentLanguage) as AudioClip);
		stations.Add (Resources.Load (""+currentLanguage+"/scene1/stations_dh/dh - ___Fire station - "+currentLanguage) as AudioClip);
		stations.Add (Resources.Load (""+currentLanguage+"/scene1/stations_dh/dh - ___Chocolate Factory - "+currentLanguage) as AudioClip);
		stations.Add (Resources.Load (""+currentLanguage+"/scene1/stations_dh/dh - ___ Merry Forest - "+currentLanguage) as AudioClip);

        if (currentLanguage == "es")
        {
            peppaSay_1_es_1 = Resources.Load ("" + currentLanguage + "/scene1/special_sp/hp - Let's find on the map a railway station_F") as AudioClip;
            peppaSay_1_es_2 = Resources.Load ("" + currentLanguage + "/scene1/special_sp/hp - Let's find on the map a railway station_S") as AudioClip;
            peppaSay_1_es_3 = Resources.Load ("" + currentLanguage + "/scene1/special_sp/hp - Let's find on the map a railway station_M") as AudioClip;
        } else {
            peppaSay_1 = Resources.Load (""+currentLanguage+"/scene1/hp - Let's find on the map a railway station ___ - "+currentLanguage) as AudioClip;
        }

		// File names in this folder differ slightly from the stations folder, as in "Aqua park",
		// so each path must match its own file.
		stationsPeppaVoice.Add (Resources.Load (""+currentLanguage+"/scene1/stations_hp/hp - ___ Amusement park - "+currentLanguage) as AudioClip);
		stationsPeppaVoice.Add (Resources.Load (""+currentLanguage+"/scene1/stations_hp/hp - ___ School and kindergarten - "+currentLanguage) as AudioClip);
		stationsPeppaVoice.Add (Resources.Load (""+currentLanguage+"/scene1/stations_hp/hp - ___ Science Lab - "+currentLanguage) as AudioClip);
		stationsPeppaVoice.Add (Resources.Load (""+currentLanguage+"/scene1/stations_hp/hp - ___Farm - "+currentLanguage) as AudioClip);
		stationsPeppaVoice.Add (Resources.Load (""+currentLanguage+"/scene1/stations_hp/hp - ___Aqua park - "+currentLanguage) as AudioClip);
		stationsPeppaVoice.Add (Resources.Load (""+currentLanguage+"/scene1/stations_hp/hp - ___Port - "+currentLanguage) as AudioClip);
		stationsPeppaVoice.Add (Resources.Load (""+currentLanguage+"/scene1/stations_hp/hp - ___Supermarket - "+currentLanguage) as AudioClip);
		stationsPeppaVoice.Add (Resources.Load (""+currentLanguage+"/scene1/stations_hp/hp - ___Airport - "+currentLanguage) as AudioClip);
		stationsPeppaVoice.Add (Resources.Load (""+currentLanguage+"/scene1/stations_hp/hp - ___Zoo - "+currentLanguage) as AudioClip);
		stationsPeppaVoice.Add (Resources.Load (""+currentLanguage+"/scene1/stations_hp/hp - ___Fire station - "+currentLanguage) as AudioClip);
		stationsPeppaVoice.Add (Resources.Load (""+currentLanguage+"/scene1/stations_hp/hp - ___Chocolate Factory - "+currentLanguage) as AudioClip);
		stationsPeppaVoice.Add (Resources.Load (""+currentLanguage+"/scene1/stations_hp/hp - ___ Merry Forest - "+currentLanguage) as AudioClip);


		peppaSay_2 = Resources.Load (""+currentLanguage+"/scene1/hp - Dear passengers Pay the fare - "+currentLanguage) as AudioClip;
		cardPayment = Resources.Load (""+currentLanguage+"/scene1/dh - The passenger paid by credit card - "+currentLanguage) as AudioClip;
		noChange = Resources.Load (""+currentLanguage+"/scene1/dh - The passenger paid without change - "+currentLanguage) as AudioClip;
		coins20 = Resources.Load (""+currentLanguage+"/scene1/dh - The passenger paid 20 coins - "+currentLanguage) as AudioClip;
		coins50 = Resources.Load (""+currentLanguage+"/scene1/dh - The passenger paid 50 coins - "+currentLanguage) as AudioClip;
		needToGiveChange = Resources.Load (""+currentLanguage+"/scene1/dh - He needs to give change - "+currentLanguage) as AudioClip;
		thisIsTooMuch = Resources.Load (""+currentLanguage+"/scene1/hp - It's too much! - "+currentLanguage) as AudioClip;
		wellDonePeppa_1 = Resources.Load (""+currentLanguage+"/scene1/dh - You are very clever Pepa - "+currentLanguage) as AudioClip;
		// This clip comes from the scene4 folder, unlike the others loaded here.
		wellDonePeppa_2 = Resources.Load (""+currentLanguage+"/scene4/dh - Well done Pepa At the Railway station - "+currentLanguage) as AudioClip;



        if (currentLanguage == "es")
        {
            dearPassenger_es_1 = Resources.Load ("" + currentLanguage + "/scene1/special_sp/hp - Dear passengers. Your ticket to_F") as AudioClip;
            dearPassenger_es_2 = Resources.Load ("" + currentLanguage + "/scene1/special_sp/hp - Dear passengers. Your ticket to_S") as AudioClip;
            dearPassenger_es_3 = Resources.Load ("" + currentLanguage + "/scene1/special_sp/hp - Dear passengers. Your ticket to_M") as AudioClip;
        } else {
            dearPassenger = Resources.Load (""+currentLanguage+"/scene1/hp - Dear passengers. Your ticket to ___ - "+currentLanguage) as AudioClip;
        }

		tickets.Add (Resources.Load (""+currentLanguage+"/scene1/hp - ___red___ - "+currentLanguage) as AudioClip);
		tickets.Add (Resources.Load (""+currentLanguage+"/scene1/hp - ___blue___ - "+currentLanguage) as AudioClip);
		tickets.Add (Resources.Load (""+currentLanguage+"/scene1/hp - ___green___ - "+currentLanguage) as AudioClip);
		tickets.Add (Resources.Load (""+currentLanguage+"/scene1/hp - ___yellow___ - "+currentLanguage) as AudioClip);



		goToWagon = Resources.Load (""+currentLanguage+"/scene1/hp - ___railway wagon - "+currentLanguage) as AudioClip;
		repeatedMessage = Resources.Load (""+currentLanguage+"/scene1/dh - Departure is in ___ - "+currentLanguage) as AudioClip;



		// Indices 0 to 3 hold the numbers 1 to 4; the paths differ in spacing around the digit and
		// must match the files exactly.
		minutes.Add (Resources.Load (""+currentLanguage+"/scene1/dh - ___1___ - "+currentLanguage) as AudioClip);
		minutes.Add (Resources.Load (""+currentLanguage+"/scene1/dh - ___ 2 ___ - "+currentLanguage) as AudioClip);
		minutes.Add (Resources.Load (""+currentLanguage+"/scene1/dh - ___ 3 ___ - "+currentLanguage) as AudioClip);
		minutes.Add (Resources.Load (""+currentLanguage+"/scene1/dh - ___4___ - "+currentLanguage) as AudioClip);
		// minutes_1 loads the plural word and minutes_2 the singular; Sound32 picks between them
		// by minutesLeft.
		minutes_1 = Resources.Load (""+currentLanguage+"/scene1/dh - ___minutes - "+currentLanguage) as AudioClip;
		minutes_2 = Resources.Load (""+currentLanguage+"/scene1/dh - ___minute - "+currentLanguage) as AudioClip;


		endScene = Resources.Load (""+currentLanguage+"/scene1/dh - Dear passengers go through the gate - "+currentLanguage) as AudioClip;
	}

	/// <summary>
	/// Each of these one-shot methods uses PlayClipAtPoint at the origin, which makes a temporary
	/// source per call, so clips can overlap.
	/// </summary>
	public void Sound1(){
		if(!isSoundON) return;
		AudioSource.PlayClipAtPoint (startScene, Vector3.zero);
	}

	public void Sound2(){
		if(!isSoundON) return;
		AudioSource.PlayClipAtPoint (passengerWantToBuy, Vector3.zero);
	}
	
	/// <summary>
	/// station_id must lie within the list's count, because List indexing throws outside it; Sound5
	/// has the same rule.
	/// </summary>
	public void Sound3(int station_id){
		if(!isSoundON) return;
		AudioSource.PlayClipAtPoint (stations[station_id], Vector3.zero);
	}

	public void Sound4(){
		if(!isSoundON) return;
		AudioSource.PlayClipAtPoint (peppaSay_1, Vector3.zero);
	}
	
	public void Sound5(int station_id){
		if(!isSoundON) return;
		AudioSource.PlayClipAtPoint (stationsPeppaVoice[station_id], Vector3.zero);
	}
	public void Sound6(){
		if(!isSoundON) return;
		AudioSource.PlayClipAtPoint (peppaSay_2, Vector3.zero);
	}
	
	public void Sound7(){
		if(!isSoundON) return;
		AudioSource.PlayClipAtPoint (cardPayment, Vector3.zero);
	}

	/// <summary>
	/// Exactly 20 plays coins20, and any other value, such as 50 or 30, plays coins50. Either way
	/// Sound9 is queued for when that clip ends, and it checks isSoundON again at that moment.
	/// </summary>
	public void Sound8(int moneyCount){
		if(!isSoundON) return;
		if(moneyCount==20){
			AudioSource.PlayClipAtPoint (coins20, Vector3.zero);
            Invoke("Sound9", coins20.length);
		}else{
			AudioSource.PlayClipAtPoint (coins50, Vector3.zero);
            Invoke("Sound9", coins50.length);
		}
	}
	public void Sound9(){
		if(!isSoundON) return;
		AudioSource.PlayClipAtPoint (needToGiveChange, Vector3.zero);
	}
	
	public void Sound10(){
		if(!isSoundON) return;
		AudioSource.PlayClipAtPoint (noChange, Vector3.zero);
	}

	public void Sound11(){
		if(!isSoundON) return;
		AudioSource.PlayClipAtPoint (thisIsTooMuch, Vector3.zero);
	}	

	public void Sound12(){
		if(!isSoundON) return;
		AudioSource.PlayClipAtPoint (wellDonePeppa_1, Vector3.zero);
	}
	
	public void Sound13(){
		if(!isSoundON) return;
		AudioSource.PlayClipAtPoint (wellDonePeppa_2, Vector3.zero);
	}
	
	public void Sound20(){
		if(!isSoundON) return;
		AudioSource.PlayClipAtPoint (endScene, Vector3.zero);
	}

	/// <summary>
	/// Countdown announcement: the phrase, then the number, then the word "minute" or "minutes",
	/// each queued for when the previous one ends. Example: time 179 gives (180)/60 = 3 minutes;
	/// time 58 gives 0.98, truncated to 0, and nothing plays.
	/// </summary>
	public void Sound30(float time){
		if(!isSoundON) return;
		Debug.Log ("time / 60.0f= "+(int)((time+1) / 60.0f));
		// Adding 1 before dividing lets a timer just under a whole minute count as that minute:
		// 239 gives 240/60 = 4, while 238 gives 3.98, truncated to 3.
		minutesLeft = (int)((time+1) / 60.0f);
		// Only 1 to 4 minutes have clips.
		if(minutesLeft > 4 || minutesLeft < 1) return;


		// Using the component's source rather than PlayClipAtPoint makes the three parts play in
		// turn on one source.
		audio.clip = repeatedMessage;
		audio.Play ();
		// Sound31 and Sound32 do not check isSoundON; they rely on the check at the top of this
		// method before the chain starts.
		Invoke ("Sound31", repeatedMessage.length);
	}
	
	void Sound31(){
		// For example, minutesLeft 3 plays minutes[2], the clip for 3, then queues Sound32 after
		// that clip's length.
		audio.clip = minutes[minutesLeft - 1];
		audio.Play ();
		Invoke ("Sound32", minutes[minutesLeft - 1].length);
	}

	void Sound32(){
		// A count of 1 takes the singular clip, and 2 to 4 take the plural one.
		if(minutesLeft == 1){
			audio.clip = minutes_2;
			audio.Play ();
		}else{
			audio.clip = minutes_1;
			audio.Play ();
		}
	}

    /// <summary>
    /// Type 1 and type 2 select the first two variants, and any other value, including 0 or a
    /// negative number, selects the third. ESSound2 and ESSound3 map type in the same way.
    /// </summary>
    public void ESSound1(int type){
		if(!isSoundON) return;

		if(type==1){
			AudioSource.PlayClipAtPoint (passengerWantToBuy_es_1, Vector3.zero);
		}else if(type==2){
            AudioSource.PlayClipAtPoint (passengerWantToBuy_es_2, Vector3.zero);
		}else{
            AudioSource.PlayClipAtPoint (passengerWantToBuy_es_3, Vector3.zero);
		}
	}

	public void ESSound2(int type){
		if(!isSoundON) return;
		if(type==1){
			AudioSource.PlayClipAtPoint (peppaSay_1_es_1, Vector3.zero);
		}else if(type==2){
			AudioSource.PlayClipAtPoint (peppaSay_1_es_2, Vector3.zero);
		}else{
			AudioSource.PlayClipAtPoint (peppaSay_1_es_3, Vector3.zero);
		}
	}
	
	public void ESSound3(int type){
		if(!isSoundON) return;
		if(type==1){
            AudioSource.PlayClipAtPoint (dearPassenger_es_1, Vector3.zero);
		}else if(type==2){
            AudioSource.PlayClipAtPoint (dearPassenger_es_2, Vector3.zero);
		}else{
            AudioSource.PlayClipAtPoint (dearPassenger_es_3, Vector3.zero);
		}
	}
}
