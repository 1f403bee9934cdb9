/*
 * Persistent game state: Sington lazily creates a Main object whose Awake loads coins, level, car,
 * item counts and audio flags from PlayerPrefs, and Start keeps it across scenes. Setters write
 * each change straight back, and the sound helpers return null when sound is off.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
	static Main mainSington;
	public bool isMuiscOn = true;
	public bool isSoundOn = true;
	public int coins = 100;
	public int nowLevel = 1;
	public string nowCar = "Car1";
	public int boostmax = 9;
	public int oilmax = 9;
	public int empmax = 9;
	public int TotalLevelCount = 40;
	public bool DebugVersion {
		get{ return false;}
	}
	public bool PcEditor {
		get{ return Application.platform == RuntimePlatform.WindowsEditor;}
	}
	// Use this for initialization
	void Awake () 
	{
		// Item counts are seeded to their maximum only on first run, while the max keys are
		// rewritten each launch.
		if(!PlayerPrefs.HasKey("Boost"))
		{
			PlayerPrefs.SetInt("Boost",boostmax);
		}
		if(!PlayerPrefs.HasKey("Oil"))
		{
			PlayerPrefs.SetInt("Oil",oilmax);
		}
		if(!PlayerPrefs.HasKey("Emp"))
		{
			PlayerPrefs.SetInt("Emp",empmax);
		}
		nowLevel = PlayerPrefs.GetInt ("NowLevel", 1);
		nowCar = PlayerPrefs.GetString ("NowCar", "Car1");
		PlayerPrefs.SetInt ("BoostMax", boostmax);
		PlayerPrefs.SetInt ("OilMax", oilmax);
		PlayerPrefs.SetInt ("EmpMax",empmax);
		LoadSetting ();
		Load ();
		// The stored balance, default 0, replaces the field's inspector value.
		coins = PlayerPrefs.GetInt ("Coin", 0);
	}

	void Start()
	{
		DontDestroyOnLoad (gameObject);
	}

	public void SetNewNowLevel()
	{
		PlayerPrefs.SetInt ("NowLevel", nowLevel);
	}

	public void SetNowCar()
	{
		PlayerPrefs.SetString ("NowCar", nowCar);
	}

	public void ChangeCoin(int value)
	{
		coins += value;
		PlayerPrefs.SetInt ("Coin", coins);
	}

	public void SaveSetting()
	{
		// Flags are saved as "True" or "False", which bool.Parse reads back.
		PlayerPrefs.SetString ("isMuiscOn", isMuiscOn+"");
		PlayerPrefs.SetString ("isSoundOn", isSoundOn+"");
	}

	public void LoadSetting()
	{
		isMuiscOn = bool.Parse (PlayerPrefs.GetString("isMuiscOn", "true"));
		isSoundOn = bool.Parse (PlayerPrefs.GetString ("isSoundOn", "true"));

	}

	public void Save()
	{
	}

	public void Load()
	{
	}

	public void PlayMusic(string musicname)
	{
		if (isMuiscOn) {
			AudioController.PlayMusic (musicname);
		}
	}

	/// <summary>
	/// Callers get null when sound is off or the controller returns none, so they must check before
	/// use.
	/// </summary>
	public AudioObject Play2DSound(string soundname, float volume = 1.0f, float pitch = 1f,float delay = 0,float starttime = 0)
	{
		if (isSoundOn) {
			AudioObject ao = AudioController.Play(soundname, volume, delay, starttime);
			if (ao != null) {
				ao.pitch = pitch;
			}
			return ao;
		}
		return null;
	}

	public AudioObject PlaySound(string soundname, Vector3 sposition, Transform parent, float volume = 1.0f, float pitch = 1f,float delay = 0,float starttime = 0)
	{	
		if (isSoundOn) {
			AudioObject ao = AudioController.Play (soundname, sposition, parent, volume, delay, starttime);
			if (ao != null) {
				ao.pitch = pitch;
			}
			return ao;
		}
		return null;
	}
	public static Main Sington()
	{
		// Only this method sets the static field; AddComponent runs Awake at once, so the returned
		// instance already holds its saved data.
		if(mainSington == null)
		{
			mainSington = new GameObject("Main").AddComponent<Main>();
			return mainSington;
		}
		else
			return mainSington;
	}

	public void MoreGames()
	{
		Debug.Log ("MoreGames");
	}

	// Update is called once per frame
	void Update () 
	{
		// Escape opens one ExitGame prefab from Resources, except in Loading or Demo scenes or
		// when one already exists.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(Application.loadedLevelName.Contains("Loading") ||Application.loadedLevelName.Contains("Demo")){
				return;
			}
			if(GameObject.Find("ExitGame") == null)
				((GameObject)Object.Instantiate(Resources.Load("ExitGame"))).name = "ExitGame";
		}
	}
}
