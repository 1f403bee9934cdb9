using UnityEngine;

/// <summary>
/// The quit prompt that Main opens on Escape: Yes quits the game, No closes the prompt.
/// </summary>
public class ExitGame : MonoBehaviour {

	void OnYes(){
		Application.Quit();
	}

	void OnNo(){
		Destroy(gameObject);
	}
}
