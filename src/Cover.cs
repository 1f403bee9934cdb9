/*
 * Title screen handlers: toggles mirror and persist Main's sound and music flags, and buttons
 * change scenes.
 */
using UnityEngine;

public class Cover : MonoBehaviour
{
	public tk2dUIToggleButton sound;
	public tk2dUIToggleButton music;

	bool settingShow = false;
	
	// Use this for initialization
	void Start () 
	{
		if (!AudioController.IsPlaying ("music")) {
			Main.Sington().PlayMusic ("music");
		}
		sound.OnToggle += OnSound;
		music.OnToggle += OnMusic;
		
		// Toggles take their state from Main's loaded settings.
		music.IsOn = Main.Sington ().isMuiscOn;
		sound.IsOn = Main.Sington ().isSoundOn;
		
	}

	void OnSetting()
	{
		ChangeScene.StartChange ("Setting", 1);
	}
	
	void OnSound (tk2dUIToggleButton evt)
	{
		if (!sound.IsOn) {
			Main.Sington().isSoundOn = false;
		}
		else
		{
			Main.Sington().isSoundOn = true;
		}
		Main.Sington ().SaveSetting ();
	}
	
	/// <summary>
	/// Turning music off stops it at once; turning it on restarts the track only if it isn't
	/// already playing.
	/// </summary>
	void OnMusic (tk2dUIToggleButton evt)
	{
		if (!music.IsOn) {
			Main.Sington().isMuiscOn = false;
			AudioController.StopMusic();
		}
		else {
			Main.Sington().isMuiscOn = true;
			if(!AudioController.IsPlaying("music")){
				Main.Sington().PlayMusic("music");
			}
		}
		Main.Sington ().SaveSetting ();
	}
	// Update is called once per frame
	void Update () 
	{
	}
	void OnHelp()
	{
		ChangeScene.StartChange ("Help", 1);
	}
	void OnCarSelect()
	{
		// A help count of 0 means no Help visit has been recorded, so players go there before car
		// selection.
		if (Help.GetShowHelpCount () == 0) {
			OnHelp();
		} else {
			ChangeScene.StartChange ("CarSelect", 1);
		}
	}
	void OnQuit()
	{
		Application.Quit ();
	}
}
