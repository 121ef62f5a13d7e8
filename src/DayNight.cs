/*
 * Switches the scene between day and night when the player taps the sun or the moon. A tap
 * disables the tapped body's collider, plays an Animation clip and starts a 1.5-second colour
 * blend of the train light, shadow, both clouds and the camera background. When the blend ends,
 * the other body's collider is re-enabled, so one switch has to finish before the next can start.
 * Start chooses night about half the time and jumps straight to the night state without a blend.
 * Other scripts read the static instance and itIsDay, for example SemaphoreController.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayNight : MonoBehaviour {

	public static DayNight instance { get; private set; }

	public GameObject sun;
	public GameObject moon;
	public bool itIsDay;

	public SpriteRenderer trainLight;		//тени поезда (темно-синие)
	public SpriteRenderer nightShadow;
	public SpriteRenderer cloud_1;
	public SpriteRenderer cloud_2;

	public Color color_day;
	public Color color_night;

	private Animation anim;

	private float DayStartTime;
	private float NightStartTime;

	private bool makeDay;
	private bool makeNight;

	public GameObject stars;

	public Camera cam;

	public Color cam_color_day;

	public Color cam_color_night;

	private bool isPause;

	private void Awake()
	{
		instance = this;
	}

	private void Start () 
	{
		isPause = false;
		anim = GetComponent<Animation> ();
		
		// The night branch sets the end state of a blend directly and places the sun and moon by
		// hand instead of through the animation.
		if (Random.value > 0.5f) 
		{
			trainLight.color = color_night;
			nightShadow.color = color_night;
			cloud_1.color = color_night;
			cloud_2.color = color_night;
			cam.backgroundColor = cam_color_night;
			moon.GetComponent<CircleCollider2D>().enabled = true;
			moon.GetComponent<SpriteRenderer> ().color = new Color32 (255, 255, 255, 255);
			makeNight = false;
			stars.SetActive (true);
			moon.transform.position = new Vector2 (-10.31f, 9.3f);
			sun.transform.position = new Vector2 (11.86f, 0f);
			itIsDay = false;
		} 
		else 
		{
			itIsDay = true;
		}
	}
	
	private void Update () 
	{
		// While paused, taps are ignored and the blends stop updating. The timers use Time.time,
		// so a blend that was running during a pause jumps ahead when play resumes.
		if (isPause) 
		{
			return;
		}
		
		if (Input.GetMouseButtonDown (0))
		{
			Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Vector2 touchPos = new Vector2 (mousePos.x, mousePos.y);
			Collider2D obj = Physics2D.OverlapPoint (touchPos);
			if (obj != null) 
			{
				// Objects are matched by GameObject name, so renaming the sun or moon breaks the
				// toggle.
				if (obj.name == "sun") 
				{
					sun.GetComponent<CircleCollider2D> ().enabled = false;
					itIsDay = false;
					MakeNight ();
				}
				if (obj.name == "moon") 
				{
					moon.GetComponent<CircleCollider2D> ().enabled = false;
					itIsDay = true;
					MakeDay ();
				}
			}
		}

		if (makeNight) 
		{
			// timer reaches 1 after 1.5 s, for example 0.75 s gives 0.5, which is halfway.
			// Color.Lerp clamps t, so the colours hold at the target until timer passes 1.1 (about
			// 1.65 s), which ends the blend.
			float timer=(Time.time-NightStartTime)/1.5f;
			trainLight.color = Color.Lerp (color_day, color_night, timer);
			nightShadow.color = Color.Lerp (color_day, color_night, timer);
			cloud_1.color = Color.Lerp (color_day, color_night, timer);
			cloud_2.color = Color.Lerp (color_day, color_night, timer);
			cam.backgroundColor = Color.Lerp (cam_color_day, cam_color_night, timer);
			if (timer > 1.1f && makeNight) 
			{
				moon.GetComponent<CircleCollider2D> ().enabled = true;
				makeNight = false;
				stars.SetActive (true);
			}
		}
		if (makeDay) 
		{
			float timer=(Time.time-DayStartTime)/1.5f;
			trainLight.color = Color.Lerp (color_night, color_day, timer);
			nightShadow.color = Color.Lerp (color_night, color_day, timer);
			cloud_1.color = Color.Lerp (color_night, color_day, timer);
			cloud_2.color = Color.Lerp (color_night, color_day, timer);
			cam.backgroundColor = Color.Lerp (cam_color_night, cam_color_day, timer);
			if (timer > 1.1f && makeDay) 
			{
				sun.GetComponent<CircleCollider2D> ().enabled = true;
				makeDay = false;
			}
		}
	}

	public void MakeNight()
	{
		anim.wrapMode = WrapMode.ClampForever;
		anim.Play ("NightToDay");
		makeNight = true;
		NightStartTime = Time.time;
	}

	public void MakeDay()
	{
		// Stars are hidden as soon as day begins, but at nightfall they appear only when the blend
		// completes.
		stars.SetActive (false);
		anim.wrapMode = WrapMode.ClampForever;
		anim.Play ("DayToNight");
		makeDay = true;
		DayStartTime = Time.time;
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
