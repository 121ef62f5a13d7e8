using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Switches between the four scenes; made on first use and kept across scene loads.
/// </summary>
public class SceneLoader : MonoBehaviour {

	public enum Scenes { scene1, scene2, scene3, scene4 }
	public enum TransitionMethod { Default }

	private static SceneLoader instance;

	public static SceneLoader Instance {
		get {
			if (instance == null) {
				instance = new GameObject("SceneLoader").AddComponent<SceneLoader>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	// Default is the plain switch; a negative time means the method's own duration.
	public void SwitchToScene(Scenes scene, TransitionMethod method, float transitionTime = -1) {
		SceneManager.LoadScene(scene.ToString());
	}
}
