/*
 * Moves a semaphore left at the shared train speed and eases its shadow toward the day or night
 * colour each frame. Once it passes x = -20 it destroys itself and frees a slot in the spawn
 * count. Start sets lightIsOn to true and then toggles it, so every semaphore starts with its
 * light off and lights[0] shown.
 */
using UnityEngine;

public class SemaphoreController : MonoBehaviour 
{
	public SpriteRenderer shadow;

	public Color DayColor;
	public Color NightColor;

	public GameObject[] lights;

	public bool lightIsOn;

	private Transform semaphoreTrans;

	private void Start()
	{
		semaphoreTrans = GetComponent<Transform> ();
		lightIsOn = true;
		SwitchLight ();
	}

	private void Update () 
	{
		Color curShColor = shadow.color;
		if (DayNight.instance.itIsDay) 
		{
			// Lerping by deltaTime*1.5 eases toward the target without ever snapping to it.
			shadow.color = Color.Lerp (curShColor, DayColor, Time.deltaTime * 1.5f);
		} 
		else 
		{
			shadow.color = Color.Lerp (curShColor, NightColor, Time.deltaTime * 1.5f);
		}
		semaphoreTrans.position = new Vector2(semaphoreTrans.position.x - Scene3Controller.train_speed * Time.deltaTime, semaphoreTrans.position.y);
		if (semaphoreTrans.position.x < -20f) 
		{
			Scene3Controller.semaphoresCount -= 1;
			Destroy (gameObject);
		}
	}

	public void SwitchLight()
	{
		lightIsOn = !lightIsOn;
		if (lightIsOn) 
		{
			lights [0].SetActive (false);
			lights[1].SetActive(true);
		} 
		else 
		{
			lights [0].SetActive (true);
			lights [1].SetActive (false);
		}
	}
}
