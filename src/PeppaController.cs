/*
 * Drives Peppa's talking animation through chains of voice clips, where each step is scheduled
 * with Invoke after the previous clip's length. PlaySound1 leads to PlaySound2 and then
 * MakeStage2, which sets stage_2 on the passenger. PlaySound3 leads to MakeStage4, which sets
 * stage_4. PlaySound4 leads through PlaySound5 and PlaySound6 to SpawnTicket, which calls
 * sc1Contr.SpawTicket2. The station_id stored by PlaySound1 is also read by PlaySound2 and
 * PlaySound4. Each chain sets isTalking to true at its start and false at its end.
 */
using UnityEngine;

public class PeppaController : MonoBehaviour {

	int station_id;
	int ticket_type;
	public Scene1Controller sc1Contr;
	Animator anim;

	// Use this for initialization
	void Awake ()
    {
		anim = GetComponent<Animator>();
	}

    /// <summary>
    /// Play sound when peppa in last stage
    /// </summary>
    public void PlaySound0()
    {
        anim.SetBool("isTalking", true);
        Sound_1.instance.Sound1();
        Invoke("StopAnim", Sound_1.instance.startScene.length);
    }

    void StopAnim()
    {
        anim.SetBool("isTalking", false);
    }
	
	// Play sound when passenger enter
	public void PlaySound1(int station)
    {
		station_id = station;
		anim.SetBool("isTalking", true);
        // Any language other than "es" gets one shared clip. For "es", the station picks one of
        // three variants: stations 3, 9 and 10 use variant 1; stations 0, 2, 4, 5, 6, 7, 8 and 11
        // use variant 3; any other station, such as 1, uses variant 2.
        if (Sound_1.instance.currentLanguage != "es")
        {
            Sound_1.instance.Sound4();
            Invoke("PlaySound2", Sound_1.instance.peppaSay_1.length);
		}
        else
        {
            switch (station_id)
            {
                case 0:
                case 2:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 11:
                    Sound_1.instance.ESSound2(3);
                    Invoke("PlaySound2", Sound_1.instance.peppaSay_1_es_3.length);
                break;
                case 3:
                case 9:
                case 10:
                    Sound_1.instance.ESSound2(1);
                    Invoke("PlaySound2", Sound_1.instance.peppaSay_1_es_1.length);
                    break;
                default:
                    Sound_1.instance.ESSound2(2);
                    Invoke("PlaySound2", Sound_1.instance.peppaSay_1_es_2.length);
                    break;
            }
        }
	}

	public void PlaySound2()
    {
		Sound_1.instance.Sound5(station_id);
		// station_id indexes stationsPeppaVoice, so station 4 waits for the length of element 4
		// before the passenger is advanced.
		Invoke("MakeStage2", Sound_1.instance.stationsPeppaVoice[station_id].length);
	}

	void MakeStage2()
    {
		anim.SetBool("isTalking", false);
		// Uses the first active object tagged "Pas" and sets the stage flag on its
		// PassengerController.
		GameObject pas = GameObject.FindWithTag("Pas");
		PassengerController pac = pas.GetComponent<PassengerController>();
		pac.stage_2 = true;
	}

	public void PlaySound3()
    {
		anim.SetBool("isTalking", true);
        Sound_1.instance.Sound6();
        Invoke("MakeStage4", Sound_1.instance.peppaSay_2.length);
    }

	void MakeStage4()
    {
		anim.SetBool("isTalking", false);
		GameObject pass = GameObject.FindWithTag("Pas");
		PassengerController pac = pass.GetComponent<PassengerController>();
		pac.stage_4 = true;
	}

	public void PlaySound4(int ticket)
    {
		ticket_type = ticket;
		anim.SetBool("isTalking", true);
        if (Sound_1.instance.currentLanguage != "es")
        {
            if (Sound_1.instance.isSoundON)
            {
                AudioSource.PlayClipAtPoint(Sound_1.instance.dearPassenger, Vector3.zero);
            }
            // The delay uses the clip length even when sound is off, so the chain keeps the same
            // timing while muted.
            Invoke("PlaySound5", Sound_1.instance.dearPassenger.length);
        }
        else
        {
            // This switch reads station_id from the last PlaySound1 call, not the ticket passed in
            // here.
            switch (station_id)
            {
                case 0:
                case 2:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 11:
                    Sound_1.instance.ESSound3(3);
                    Invoke("PlaySound5", Sound_1.instance.dearPassenger_es_3.length);
                    break;
                case 3:
                case 9:
                case 10:
                    Sound_1.instance.ESSound3(1);
                    Invoke("PlaySound5", Sound_1.instance.dearPassenger_es_1.length);
                    break;
                default:
                    Sound_1.instance.ESSound3(2);
                    Invoke("PlaySound5", Sound_1.instance.dearPassenger_es_2.length);
                    break;
            }
        }
        
    }

	void PlaySound5()
    {
        if (Sound_1.instance.isSoundON)
        {
            // ticket_type from PlaySound4 selects both the clip and the wait before PlaySound6.
            AudioSource.PlayClipAtPoint(Sound_1.instance.tickets[ticket_type], Vector3.zero);
        }
        Invoke("PlaySound6", Sound_1.instance.tickets[ticket_type].length);
    }

	void PlaySound6()
    {
        if (Sound_1.instance.isSoundON)
        {
            AudioSource.PlayClipAtPoint(Sound_1.instance.goToWagon, Vector3.zero);
        }
        Invoke("SpawnTicket", Sound_1.instance.goToWagon.length);
    }

	void SpawnTicket()
    {
        anim.SetBool("isTalking", false);
        sc1Contr.SpawTicket2();
	}
}
