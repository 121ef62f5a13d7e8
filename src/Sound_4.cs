/*
 * Holds this scene's voice clips and the saved sound and music switches, shared through a static
 * instance. Awake reads the switches from PlayerPrefs, where 1 means on and a missing key reads 0,
 * so off. Start loads the clips from Resources under a folder named by the saved language, saving
 * ru first when none is stored. Sound1, Sound2 and Sound3 play the prompt, a random wrong-answer
 * line and the closing line, each silent when sound is off.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sound_4 : MonoBehaviour {

    /// <summary>
    /// Loaded in Start, so readers must run after it; Scene4Controller uses these clips' lengths as
    /// delays.
    /// </summary>
    [HideInInspector]
    public AudioClip startScene;
    [HideInInspector]
    public AudioClip endScene;

    private string currentLanguage;

    public bool isSoundON;
    public bool isMusicON;


    private List<AudioClip> wrongAnswer = new List<AudioClip>();
    

    /// <summary>
    /// Set in Awake; the last instance to wake replaces any earlier one.
    /// </summary>
    public static Sound_4 instance
    {
        get;
        private set;
    }

    void Awake()
    {
        instance = this;
        if (PlayerPrefs.GetInt("sound_is_on") == 1)
        {
            isSoundON = true;
        }
        else
        {
            isSoundON = false;
        }

        if (PlayerPrefs.GetInt("music_is_on") == 1)
        {
            isMusicON = true;
        }
        else
        {
            isMusicON = false;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (!PlayerPrefs.HasKey("currentLanguage"))
        {
            PlayerPrefs.SetString("currentLanguage", "ru");
        }
        currentLanguage = PlayerPrefs.GetString("currentLanguage");


        startScene = Resources.Load(currentLanguage + "/scene4/dh - Whose stop is this - " + currentLanguage) as AudioClip;
        wrongAnswer.Add(Resources.Load(currentLanguage + "/scene4/dh - This passenger is going on further - " + currentLanguage) as AudioClip);
        wrongAnswer.Add(Resources.Load(currentLanguage + "/scene4/dh - Think again - " + currentLanguage) as AudioClip);
        endScene = Resources.Load(currentLanguage + "/scene4/dh - Well done Pepa At the Railway station - " + currentLanguage) as AudioClip;
    }

    public void Sound1()
    {
        if (!isSoundON)
            return;
        AudioSource.PlayClipAtPoint(startScene, Vector3.zero);
    }

    public void Sound2()
    {
        if (!isSoundON)
            return;
        // The integer overload of Random.Range excludes its upper bound, so each of the two loaded
        // clips has an equal chance.
        int id = Random.Range(0, wrongAnswer.Count);
        AudioSource.PlayClipAtPoint(wrongAnswer[id], Vector3.zero);
    }

    public void Sound3()
    {
        if (!isSoundON)
            return;
        AudioSource.PlayClipAtPoint(endScene, Vector3.zero);
    }
}
