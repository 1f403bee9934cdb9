/*
 * Help screen that counts its visits in the ShowHelp preference, which Cover reads to route
 * first-time players here.
 */
using UnityEngine;

public class Help : MonoBehaviour
{
	public static int showHelp = 0;
	// Use this for initialization
	void Start () 
	{
		if (!AudioController.IsPlaying ("music")) {
			Main.Sington ().PlayMusic ("music");
		}
		showHelp++;
		PlayerPrefs.SetInt ("ShowHelp", showHelp);
		if (!AudioController.IsPlaying ("music")) {
			Main.Sington ().PlayMusic ("music");
		}
	}
	
	void OnBack()
	{
		ChangeScene.StartChange ("Cover", 1);
	}
	
	void OnMoreGame()
	{
		Main.Sington ().MoreGames ();
	}
	
	public static int GetShowHelpCount()
	{
		// Reloads the stored count into the static field before returning it.
		showHelp = PlayerPrefs.GetInt ("ShowHelp", 0);
		return showHelp;
	}
}
