/*
 * Plays the train whistle on request after arrival: four short whistles with an animation, then a
 * long one with smoke, with at least one second between accepted calls. MakeBigGudok plays the
 * long whistle directly and shows a rating dialog once in place of the smoke.
 */
using UnityEngine;

public class TrainGudok : MonoBehaviour {

	public static TrainGudok instance { get; private set; }
	public ParticleSystem SmokeParticle;
	private int gudokCount;
	private bool smokeParticleSwicher;
	public AudioClip small_gudok;
	public AudioClip big_gudok;
	public Transform big_gudok_pos;

	private Animation train_anim;

	private bool isHadArrived;
    public bool isEnabled;

    private int q;
	
	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		train_anim = GetComponent<Animation>();
		gudokCount = 0;
		isEnabled = true;

        q = PlayerPrefs.GetInt("q");
	}

	public void Gudok(){
		if(!isHadArrived) return;
        if(!isEnabled) return;
        // The switch rejects further calls until ActivateGudok clears it one second later.
        if(!smokeParticleSwicher){
			smokeParticleSwicher = true;
			Invoke ("ActivateGudok",1f);
			// The count runs 0 to 4: calls that find it below 4 raise it, and the call that finds
			// 4 resets it, so each fifth accepted call is the long whistle.
			if(gudokCount >= 4){
				gudokCount = 0;
				if(Sound_1.instance.isSoundON){
					AudioSource.PlayClipAtPoint (big_gudok, Vector3.zero);
				}
				Instantiate (SmokeParticle,big_gudok_pos.position, SmokeParticle.transform.rotation);
			}else{
				gudokCount++;
				train_anim.wrapMode = WrapMode.Once;
				train_anim.Play("gudok_poezd");
				if(Sound_1.instance.isSoundON){
					AudioSource.PlayClipAtPoint (small_gudok, Vector3.zero);
				}
			}
		}
	}

	public void MakeBigGudok()
	{
        // Start reads q from PlayerPrefs, and storing 2 keeps the dialog from showing again.
        if(q == 1)
        {
            Debug.Log("Show rate ME------------------------------");
            PlayerPrefs.SetInt("q", 2);
            q = 2;
            RateMePlugin.RateMeModule.Instance.ShowDialogue(true, false);
        }
        else {
            Instantiate(SmokeParticle, big_gudok_pos.position, SmokeParticle.transform.rotation);
        }

        if (Sound_1.instance.isSoundON)
        { 
			AudioSource.PlayClipAtPoint (big_gudok, Vector3.zero);
		}
	}

	void ActivateGudok(){
		smokeParticleSwicher = false;
	}

	public void TrainHadArrived(){
		isHadArrived = true;
	}
}
