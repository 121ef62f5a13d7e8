/*
 * Loads the boarding scene's voice clips from Resources by the saved language code, with ru as the
 * default, and plays them only when sound is enabled. Scene2Controller reaches it through the
 * static instance. Sound2 plays a random wrong-answer clip and ignores further calls until that
 * clip's length has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Sound_2 : MonoBehaviour 
{	
	public static Sound_2 instance { get; private set; }

	[HideInInspector]
	public AudioClip startScene;

	[HideInInspector]
	public AudioClip endScene;

	//Wrong wagon Scene2
	private List<AudioClip> wrongAnswer = new List<AudioClip>();

	private string currentLanguage;

	private bool isWrongWagon;

	public bool isSoundON;
	public bool isMusicON;


	private void Awake()
	{
		instance = this;

		// Reading the flags in Awake makes them ready before any Start, including
		// Scene2Controller's.
		if (PlayerPrefs.GetInt ("sound_is_on") == 1)
		{
			isSoundON = true;
		} else 
		{
			isSoundON = false;
		}
		if (PlayerPrefs.GetInt ("music_is_on") == 1)
		{
			isMusicON = true;
		} 
		else
		{
			isMusicON = false;
		}

	}


	private void Start()
	{
		if (!PlayerPrefs.HasKey ("currentLanguage"))
		{
			PlayerPrefs.SetString ("currentLanguage", "ru");
		}
		currentLanguage = PlayerPrefs.GetString ("currentLanguage");
		
		// Scene2Controller reads startScene.length and endScene.length, so these resources have to
		// exist for the chosen language.
		startScene = Resources.Load (""+currentLanguage+"/scene2/dh - Place the passengers according to their tickets - " + currentLanguage) as AudioClip;
		
		//Wrong wagon Scene2
		wrongAnswer.Add (Resources.Load (""+currentLanguage+"/scene2/dh - This passenger must go to the other railway carriage - "+currentLanguage) as AudioClip);
		wrongAnswer.Add (Resources.Load (""+currentLanguage+"/scene4/dh - Think again - "+currentLanguage) as AudioClip);
		endScene = Resources.Load (""+currentLanguage+"/scene2/dh - Attention - "+currentLanguage) as AudioClip;

	}

	public void Sound1()
	{

		if (!isSoundON)
		{
			return;
		}
		AudioSource.PlayClipAtPoint (startScene, Vector3.zero);
		
	}

	

	public void Sound2()
	{
		if (isWrongWagon) 
		{
			return;
		}
		isWrongWagon = true;
		int numb = Random.Range (0, wrongAnswer.Count);
		if (isSoundON)
		{
			AudioSource.PlayClipAtPoint (wrongAnswer [numb], Vector3.zero);
		}
		// The cooldown runs even with sound off, which keeps the cooldown timing the same.
		Invoke ("ResetWrongWagon", wrongAnswer [numb].length);
	}

	public void Sound3()
	{
		if (!isSoundON)
		{
			return;
		}
		
		AudioSource.PlayClipAtPoint (endScene, Vector3.zero);		
	}


	
	private void ResetWrongWagon()
	{
		isWrongWagon = false;
	}
}
