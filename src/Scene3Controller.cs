/*
 * Runs the train-ride mini-game. The train stays in place while the background layers scroll at
 * train_speed, and semaphores spawned off-screen move left at the same static speed. A semaphore
 * with its light off that enters the train's trigger makes the train brake to zero over 1.5 s.
 * Tapping a semaphore toggles its light, and once it is lit while still inside the trigger, the
 * train accelerates back to maxTrainSpeed. Semaphores keep spawning until travelTime runs out;
 * after that, scene4 loads 2 s after the train is at full speed with no semaphores left. Start
 * also draws the passenger heads recorded by the boarding scene.
 */
using UnityEngine;

public class Scene3Controller : MonoBehaviour 
{
	public GameObject[] wagons_windows;

	public GameObject[] passengersHeads;

	public float maxTrainSpeed;
	public static float train_speed;

	private bool makeStop;
	private float StopStartTime;

	private bool makeAccelerate;
	private float AccelerateStartTime;

	//проходит ли поезд сейчас через семафор
	private bool trainPassed;

	private float speedBeforeAccelerate;

	public GameObject bg_1;
	public GameObject bg_rail_way;
	public GameObject bush;

	private float newOffset;
	private float newPosition;

	public float travelTime;

	private bool spawnSemaphores;
	private bool gameOverMiniGame;

	public GameObject semaphorePrefab;
	public float semaphoresMinSpawnDelay;
	public float semaphoresMaxSpawnDelay;
	private float semaphoresSpawnDelay;

	/// <summary>
	/// Counts live semaphores; SemaphoreController decrements it when one is destroyed.
	/// </summary>
	public static int semaphoresCount;


	public ParticleSystem SmokeParticle;

	public AudioClip gudokSound;

	private Animator anim;

	private bool isPause;

	public bool isSoundON;
	public bool isMusicON;

	public AudioClip train_start;
	public AudioClip train_stop;
	public AudioClip train_loop;
	public AudioClip green_light;

	private AudioSource trainAudioSource;

	public AudioSource game_melody;


	private void Start()
	{
		trainAudioSource = GetComponent<AudioSource> ();

		// A value of 1 means on, and a missing key reads as 0, so sound and music default to off.
		if (PlayerPrefs.GetInt ("sound_is_on") == 1)
		{
			isSoundON = true;
		} 
		else 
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
			game_melody.Stop ();
			game_melody.playOnAwake = false;
			game_melody.loop = false;
		}
		if (isSoundON)
		{
			trainAudioSource.volume = 1.0f;
		}
		else
		{
			trainAudioSource.volume = 0.0f;
		}
		isPause = false;
		anim = GetComponent<Animator> ();
		if (SeatsInWagons.passengers_wagon_windows.Count != 0)
		{
			// Window i reads slot i of SeatsInWagons, so wagons_windows must not have more entries
			// than the 12 slots the boarding scene prepares.
			for (int i = 0; i < wagons_windows.Length; i++)
			{
				Transform winT = wagons_windows [i].transform;
				int pasHead = SeatsInWagons.passengers_wagon_windows [i];
				if (pasHead > -1) 
				{
					GameObject window = Instantiate (passengersHeads [pasHead], winT.position, transform.rotation);
					window.transform.SetParent (winT);					
				}

			}
		}
		train_speed = maxTrainSpeed;
		trainPassed = true;
		bg_1.GetComponent<MeshRenderer> ().sortingLayerName = "Background";
		spawnSemaphores = true;
		semaphoresSpawnDelay = Random.Range (semaphoresMinSpawnDelay, semaphoresMaxSpawnDelay);
		semaphoresCount = 0;
	}

	private void Update()
	{
		if (isPause)
		{
			return;
		}
		// At train_speed 4 the offset grows 0.2 per second. The background moves at 1/8 of that,
		// the rails at the full rate and the bushes at 1/1.2, which gives a parallax effect.
		newOffset += train_speed / 20 * Time.deltaTime;
		newPosition = newOffset;
		Vector2 newOf = new Vector2 (newPosition, 0f);
		bg_1.GetComponent<MeshRenderer> ().material.mainTextureOffset = newOf / 8;
		bg_rail_way.GetComponent<MeshRenderer> ().material.mainTextureOffset = newOf;
		bush.GetComponent<MeshRenderer> ().material.mainTextureOffset = newOf / 1.2f;

		//делаем гудок локомотива при нажатии
		if (Input.GetMouseButtonDown (0))
		{
			Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Vector2 touchPos = new Vector2 (mousePos.x, mousePos.y);
			Collider2D obj = Physics2D.OverlapPoint (touchPos);
			if (obj != null)
			{
				if (obj.name == "train") 
				{
					StartTrainGudok ();
				}
			}
			Collider2D[] objPoint = Physics2D.OverlapPointAll (touchPos);
			foreach (Collider2D objP in objPoint) 
			{
				// Any semaphore under the tap toggles, whether or not the train is waiting at it.
				if (objP.tag == "semaphore") 
				{
					if (isSoundON)
					{
						AudioSource.PlayClipAtPoint (green_light, Vector3.zero);
					}
					objP.GetComponent<SemaphoreController> ().SwitchLight ();
				}
			}
		}

		if (makeStop) 
		{
			// timer reaches 1 after 1.5 s, and Lerp clamps at that point, so the speed lands
			// exactly on 0 and braking ends.
			float timer=(Time.time-StopStartTime)/1.5f;
			train_speed = Mathf.Lerp (speedBeforeAccelerate, 0f, timer);
			if (train_speed <= 0f) 
			{
				train_speed = 0f;
				makeStop = false;
			}
		}

		if (makeAccelerate) 
		{
			float timer=(Time.time-AccelerateStartTime)/1.5f;
			// Acceleration starts from whatever speed the train had, possibly mid-brake. On
			// reaching full speed, the sound switches to the looping clip.
			train_speed = Mathf.Lerp (speedBeforeAccelerate, maxTrainSpeed, timer);
			if(train_speed >= maxTrainSpeed)
			{
				train_speed = maxTrainSpeed;
				makeAccelerate = false;
				trainAudioSource.Stop ();
				trainAudioSource.clip = train_loop;
				trainAudioSource.Play ();
				trainAudioSource.loop = true;
			}
		}

		if (spawnSemaphores) 
		{
			if (semaphoresSpawnDelay > 0f) 
			{
				semaphoresSpawnDelay -= Time.deltaTime;
			} 
			else 
			{
				//если на участке меньше 3 семафоров
				if (semaphoresCount < 3) 
				{
					//заводим таймер на спавн нового семафора
					semaphoresSpawnDelay = Random.Range (semaphoresMinSpawnDelay, semaphoresMaxSpawnDelay);
					Instantiate (semaphorePrefab, new Vector2 (20, -0.5f), semaphorePrefab.transform.rotation);
					semaphoresCount++;
				} 
				else 
				{
					semaphoresSpawnDelay = Random.Range (semaphoresMinSpawnDelay, semaphoresMaxSpawnDelay);
				}
			}
		}
		if (travelTime > 0f) //если время поездки не истекло, то отнимаем время прошедшее с последнего кадра
		{
			travelTime -= Time.deltaTime;
		} 
		else 
		{
			if (spawnSemaphores) 
			{
				spawnSemaphores = false;
			}
			// The exact comparison works because acceleration sets train_speed exactly to
			// maxTrainSpeed. gameOverMiniGame makes sure the scene switch is scheduled only once.
			if (train_speed == maxTrainSpeed && !gameOverMiniGame && semaphoresCount <= 0) 
			{
				gameOverMiniGame = true;
				Invoke ("EndTheMiniGame", 2f);
			}
		}
	}

	private void StopTrain()
	{
		trainAudioSource.Stop ();
		trainAudioSource.clip = train_stop;
		trainAudioSource.Play ();
		trainAudioSource.loop = false;
		anim.SetBool ("isStoped", true);
		makeAccelerate = false;
		speedBeforeAccelerate = train_speed;
		makeStop = true;
		StopStartTime = Time.time;
		// Spawning pauses while the train is stopped; AccelerateTrain turns it back on.
		spawnSemaphores = false;
	}
	
	private void AccelerateTrain()
	{
		trainAudioSource.Stop ();
		trainAudioSource.clip = train_start;
		trainAudioSource.Play ();
		trainAudioSource.loop = false;

		Debug.Log ("AccelerateTrain");
		anim.SetBool ("isStoped", false);
		speedBeforeAccelerate = train_speed;
		makeStop = false;
		makeAccelerate = true;
		AccelerateStartTime = Time.time;
		spawnSemaphores = true;
	}


	private void OnTriggerEnter2D(Collider2D other) 
	{
		//если поезд прошел мимо семафора
		if (other.tag == "semaphore" && !other.GetComponent<SemaphoreController>().lightIsOn) 
		{
			// trainPassed = false marks the train as held at a red light; OnTriggerStay2D then
			// checks each physics step until the light turns on.
			trainPassed = false;
			//оставливаем поезду
			StopTrain ();
		}
	}

	private void OnTriggerStay2D(Collider2D other) 
	{
		//если тригер вышел за поезд, то игнорируем
		if (trainPassed) 
		{
			return;
		}

		if ((other.tag == "semaphore") && other.GetComponent<SemaphoreController> ().lightIsOn) 
		{
				//выключаем триггер семафора
			other.GetComponent<BoxCollider2D> ().enabled = false;
			trainPassed = true;
			//разгоняем поезд
			AccelerateTrain ();
		}
	}

	private void EndTheMiniGame()
	{
		SceneLoader.Instance.SwitchToScene(SceneLoader.Scenes.scene4, SceneLoader.TransitionMethod.Default, -1f);
	}

	private void StartTrainGudok()
	{
		// The whistle is ignored while the smoke is still playing, so the sound can't stack.
		if (SmokeParticle.isPlaying) 
		{
			return;
		}
		if (isSoundON)
		{
			AudioSource.PlayClipAtPoint (gudokSound, this.transform.position);
		}
		SmokeParticle.Play ();
	}

	public void EnablePause()
	{
		isPause = true;
	}

	public void DisablePause()
	{
		isPause = false;
	}
}
