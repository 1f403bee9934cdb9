using UnityEngine;

/// <summary>
/// Fades the screen to black, then loads the next scene.
/// </summary>
public class ChangeScene : MonoBehaviour {

	/// <summary>
	/// The scene left by the last change, so a screen can go back to where it came from.
	/// </summary>
	public static string lastSceneName;

	public string sceneName;
	public float speed = 1;
	public float alpha = 0;
	private bool isLoading = false;

	public static void StartChange(string scene, float speed){
		ChangeScene change = new GameObject("ChangeScene").AddComponent<ChangeScene>();
		change.sceneName = scene;
		change.speed = speed;
	}

	void Update () {
		alpha = Mathf.Min(alpha + speed * Time.deltaTime, 1);

		if(alpha >= 1 && !isLoading){
			isLoading = true;
			lastSceneName = Application.loadedLevelName;
			Application.LoadLevel(sceneName);
		}
	}

	void OnGUI () {
		// Drawn above every other GUI, with the previous colour put back afterwards.
		GUI.depth = -100;
		Color savecolor = GUI.color;
		GUI.color = new Color(0, 0, 0, alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.blackTexture);
		GUI.color = savecolor;
	}
}
