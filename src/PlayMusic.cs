using UnityEngine;

public class PlayMusic : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// Skips the call when "music" is already playing, so returning to this scene does not
		// restart the track.
		if(!AudioController.IsPlaying("music")){
		
			Main.Sington().PlayMusic("music");
		}
	}
}
