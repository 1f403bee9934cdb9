/*
 * Runs one level of play. Awake publishes the instance through a static field, and Start loads the
 * level and car prefabs when none were assigned, restores item counts and the light setting from
 * PlayerPrefs, and wires up the item and light buttons. Each frame, Update turns the active
 * control scheme's input into motorInput and targetStreet on policeCar.car. Pause sets
 * Time.timeScale to 0 and Continue sets it to 1, and PlayAgain, NextLevel, MainMenu and
 * SelectLevel also reset it to 1 before changing scene. GameOver and GameWin hide the HUD and use
 * Invoke to show the result screens later.
 */
using UnityEngine;
using Holoville.HOTween;
/// <summary>
/// 游戏运行的主控制类
/// </summary>
public class GameRunCtrl : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so scripts that read it or call GetSingle from their Start get this instance;
	/// a later instance overwrites it.
	/// </summary>
	public static GameRunCtrl _single;
	public SmoothFollow mainCamera;
	public TimeManagerCtrl  timeManager;
	public PoliceCar policeCar;
	public MissionCtrl mission;
	public InGameUI ui;
	public ItemButton boostButton;
	public ItemButton oliButton;
	public ItemButton empButton;
	public Transform buttonTransfrom;
	/// <summary>
	/// Control scheme read from the Ctrl preference: 0 is the touch wheel, 1 is tilt steering with
	/// gas and brake buttons, and 2 is gas, brake and left/right buttons.
	/// </summary>
	public int contrlType;
	/// <summary>
	/// Adds up scaled deltaTime, so it stops counting while timeScale is 0.
	/// </summary>
	public float gametime;
	public int hircarTims = 0;

	/// <summary>
	/// Button-steering tuning for scheme 2. The move speed drifts between the Min and Max values at
	/// the Increase and Decrease rates, and the back speed is a floor used when steering against
	/// the current direction.
	/// </summary>
	public float buttonTurnScaleValue = 1.0f;
	public float buttonTurnMoveSpeedValue = 5.0f;
	public float buttonTurnBackMoveSpeedValue = 5.0f;
	public float buttonTurnSpeedValueMin = 5.0f;
	public float buttonTurnpeedValueMax = 5.0f;
	public float buttonTurnSpeedValueIncreaseSpeed = 5.0f;
	public float buttonTurnSpeedValueDecreaseSpeed = 5.0f;

	public float accelerationTurnScaleValue = 1.0f;
	public float accelerationTurnMoveSpeedValue = 5.0f;

	public bool iswin = false;
	/// <summary>
	/// Lets GameWin run its sound and delayed screen only once.
	/// </summary>
	public bool hasWin = false;
	
	void Awake()
	{
		_single = this;
	}
	
	void Start () 
	{
		// An exception from the ad call is only logged, so the rest of Start still runs.
		try {
			Debug.Log("ShowInterstisialAdmob");
			ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);
		} catch {
			Debug.Log("ShowInterstisialAdmob Error");
		}

		// Counts default to 0 when no preference is stored; the click handlers decrement these
		// same keys.
		boostButton.SetNumber( PlayerPrefs.GetInt("Boost", 0) );
		oliButton.SetNumber( PlayerPrefs.GetInt("Oil", 0) );
		empButton.SetNumber( PlayerPrefs.GetInt("Emp", 0) );
		if (mission == null)
		{
			// The level prefab is found by name: nowLevel 3 loads the Resources asset Level3. The
			// cast expects a GameObject asset.
			mission = ((GameObject)GameObject.Instantiate( Resources.Load("Level" + Main.Sington().nowLevel) )).GetComponent<MissionCtrl>();
		}
		
		if (policeCar == null)
		{
			policeCar = ((GameObject)GameObject.Instantiate( Resources.Load( Main.Sington().nowCar ) )).GetComponent<PoliceCar>();
		}
		Main.Sington().PlayMusic("bgm");
		timeManager = TimeManagerCtrl.Init ();
		// Set after the car may have been instantiated, so the minimap follows the car actually in
		// use.
		ui.minimap.policeCar = policeCar.transform;
		// The light defaults to on (1) when nothing is stored; the toggle and the car sound are
		// set to match.
		if(PlayerPrefs.GetInt("IsLightOn", 1) == 1)
		{
			ui.lightButton.IsOn = true;
			policeCar.PlaySound ();
		}
		else
		{
			ui.lightButton.IsOn = false;
			policeCar.StopSound ();
		}
		
		// When a Setting instance exists, its Init runs here instead of FreshControlType.
		if (Setting.GetInstance() != null)
		{
			Setting.GetInstance().Init ();
		}
		else
		{
			FreshControlType();
		}
		
		boostButton.GetComponent<tk2dUIItem>().OnClick += OnBoost;
		oliButton.GetComponent<tk2dUIItem>().OnClick += OnOil;
		empButton.GetComponent<tk2dUIItem>().OnClick += OnEmp;
		ui.lightButton.OnToggle += OnLight;
	}
	
	/// <summary>
	/// Reads the stored scheme (default 1), shows only that scheme's controls and moves
	/// buttonTransfrom. Values other than 0, 1 or 2 leave the UI and car flags as they were.
	/// </summary>
	public void FreshControlType()
	{
		contrlType = PlayerPrefs.GetInt("Ctrl", 1);
		
		if (policeCar == null)
		{
			Debug.Log ("policeCar is null");
		}
		
		if (policeCar.car == null)
		{
			Debug.Log ("policeCar.car is null");
		}
		if (contrlType == 0)
		{
			ui.carDir.gameObject.SetActive(true);
			ui.gasButton.gameObject.SetActive(false);
			ui.breakButton.gameObject.SetActive(false);
			ui.leftButton.gameObject.SetActive(false);
			ui.rightButton.gameObject.SetActive(false);
			policeCar.car.mobileController = true;
			policeCar.car.useAccelerometerForSteer = true;
			buttonTransfrom.localPosition = new Vector3(-6.483f, 0.1f, 0);
		}
		
		if (contrlType == 1)
		{
			ui.carDir.gameObject.SetActive(false);
			ui.gasButton.gameObject.SetActive(true);
			ui.breakButton.gameObject.SetActive(true);
			ui.leftButton.gameObject.SetActive(false);
			ui.rightButton.gameObject.SetActive(false);
			policeCar.car.mobileController = true;
			policeCar.car.useAccelerometerForSteer = true;
			buttonTransfrom.localPosition = new Vector3(-6.483f, 0.1f, 0);
		}
		
		if (contrlType == 2)
		{
			ui.carDir.gameObject.SetActive(false);
			ui.gasButton.gameObject.SetActive(true);
			ui.breakButton.gameObject.SetActive(true);
			ui.leftButton.gameObject.SetActive(true);
			ui.rightButton.gameObject.SetActive(true);
			policeCar.car.mobileController = true;
			policeCar.car.useAccelerometerForSteer = true;
			buttonTransfrom.localPosition = new Vector3(-6.483f, 1.18f, 0);
		}
	}
	
	void Update () 
	{
		gametime += Time.deltaTime;
		ui.SetTime ((int)gametime);
		
		if (contrlType == 0)
		{
			// While the wheel is held, yinput drives the motor and targetStreet moves toward
			// xinput at 10 per second; an xinput within ±0.1 counts as centred. At 60 fps, each
			// frame moves it by at most about 0.167.
			if (ui.carDir.isTouch)
			{
				policeCar.car.motorInput = ui.carDir.yinput;
				if (Mathf.Abs(ui.carDir.xinput) > 0.1f)
				{
					policeCar.car.targetStreet = Mathf.MoveTowards(policeCar.car.targetStreet, ui.carDir.xinput,  10f * Time.deltaTime);
				}
                else
				{
					policeCar.car.targetStreet = Mathf.MoveTowards(policeCar.car.targetStreet, 0,  10f * Time.deltaTime );
				}
			}
			else
			{
				policeCar.car.motorInput = 0;
				// Releasing the wheel zeroes steerInput and eases targetStreet back to centre.
				policeCar.car.steerInput = 0;
				policeCar.car.targetStreet = Mathf.MoveTowards(policeCar.car.targetStreet, 0,  10f * Time.deltaTime );
			}
		}
		
		if (contrlType == 2)
		{
			// motodir is 1, -1 or 0 from the gas and brake buttons.
			policeCar.car.motorInput = ui.motodir;

			// On PC, the arrow keys and A/D press and release the same steer handlers as the
			// on-screen buttons.
			if(Main.Sington().PcEditor)
			{
				if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)) {
					ui.DownLeft();
				}
				
				if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A)) {
					ui.UpLeft();
				}
				
				if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)) {
					ui.DownRight();
				}
				
				if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D)) {
					ui.UpRight();
				}
			}     

			// The turn speed ramps toward Max while a direction is held and back toward Min once
			// released, so a longer press turns faster. With the default values of 5, it stays at
			// 5.
			if(Mathf.Abs(ui.steerdir)<0.01f)
			{
				buttonTurnMoveSpeedValue = Mathf.MoveTowards(buttonTurnMoveSpeedValue, buttonTurnSpeedValueMin, buttonTurnSpeedValueDecreaseSpeed * Time.deltaTime );
			}
			else
			{
				buttonTurnMoveSpeedValue = Mathf.MoveTowards(buttonTurnMoveSpeedValue, buttonTurnpeedValueMax, buttonTurnSpeedValueIncreaseSpeed * Time.deltaTime );
			}
			
			// Taken when steerdir is opposite to targetStreet, or is released while off centre.
			// The faster of the move and back speeds is then used, so with targetStreet 0.4 and
			// steerdir 0 the wheel recentres at that speed; the target is clamped to ±1.
			if((ui.steerdir >= 0 && policeCar.car.targetStreet < 0)||( ui.steerdir <= 0 && policeCar.car.targetStreet > 0))
			{
				policeCar.car.targetStreet = Mathf.MoveTowards(policeCar.car.targetStreet, Mathf.Clamp( ui.steerdir * buttonTurnScaleValue, -1, 1), Mathf.Max(buttonTurnMoveSpeedValue, buttonTurnBackMoveSpeedValue) * Time.deltaTime );
			}
			else
			{
				policeCar.car.targetStreet = Mathf.MoveTowards(policeCar.car.targetStreet, Mathf.Clamp( ui.steerdir * buttonTurnScaleValue, -1, 1), buttonTurnMoveSpeedValue * Time.deltaTime );
			}

		}
		if (contrlType == 1)
		{
			// On device, the motor follows the buttons and steering follows accelerometer x scaled
			// and clamped to ±1; for example, x 0.6 at scale 1 gives a target of 0.6, approached
			// at 5 per second. On PC, both come from the Vertical and Horizontal axes instead.
			policeCar.car.motorInput = ui.motodir;

			if(Main.Sington().PcEditor)
			{
				policeCar.car.motorInput = Input.GetAxis("Vertical");
				policeCar.car.targetStreet = Mathf.MoveTowards(policeCar.car.targetStreet, Mathf.Clamp( Input.GetAxis("Horizontal") * accelerationTurnScaleValue, -1, 1), accelerationTurnMoveSpeedValue * Time.deltaTime );
			}
			else
			{
				policeCar.car.targetStreet = Mathf.MoveTowards(policeCar.car.targetStreet, Mathf.Clamp( Input.acceleration.x  * accelerationTurnScaleValue, -1, 1), accelerationTurnMoveSpeedValue * Time.deltaTime );
			}
			
		}
	}
	
	/// <summary>
	/// Acts only when the button reports isCanUse. It stores the count minus one, consumes the
	/// item, triggers the car effect and shows the new count.
	/// </summary>
	private void OnBoost()
	{
		if (boostButton.isCanUse)
		{
			int num= PlayerPrefs.GetInt("Boost", 0) - 1;
			PlayerPrefs.SetInt("Boost", num);
			boostButton.UseItem();
			policeCar.Boost ();
			boostButton.SetNumber(num);
		}
	}
	
	/// <summary>
	/// Same steps as OnBoost, using the Oil key.
	/// </summary>
	private void OnOil()
	{
		if (oliButton.isCanUse)
		{
			int num= PlayerPrefs.GetInt("Oil", 0) - 1;
			PlayerPrefs.SetInt("Oil", num);
			oliButton.UseItem();
			policeCar.PutOil ();
			oliButton.SetNumber(num);
		}
	}
	
	/// <summary>
	/// Same steps as OnBoost, using the Emp key.
	/// </summary>
	private void OnEmp()
	{
		if (empButton.isCanUse)
		{
			int num= PlayerPrefs.GetInt("Emp", 0) - 1;
			PlayerPrefs.SetInt("Emp", num);
			empButton.UseItem();
			policeCar.PutEMP();
			empButton.SetNumber(num);
		}
	}
	
	/// <summary>
	/// Stores the toggle state so the next Start restores the same light and sound.
	/// </summary>
	private void OnLight(tk2dUIToggleButton evt)
	{
		if (evt.IsOn)
		{
			PlayerPrefs.SetInt("IsLightOn", 1);
			
			policeCar.PlaySound();
		}
		else
		{
			PlayerPrefs.SetInt("IsLightOn", 0);
			
			policeCar.StopSound();
		}
	}

	/// <summary>
	/// Hides the HUD by scaling it to zero and freezes scaled time; Continue reverses each step.
	/// </summary>
	private void Pause()
	{
		mainCamera.SetBlur();
		UITweenCtrl.SingTon().Show("Pause");
		ui.inUI.localScale = Vector3.zero;
		Time.timeScale = 0;
	}
	
	private void Continue()
	{
		mainCamera.SetNoBlur();
		UITweenCtrl.SingTon().Hide("Pause");
		ui.inUI.localScale = Vector3.one;
		Time.timeScale = 1;
	}
	
	private void PlayAgain()
	{
		// Reset first, because a paused game leaves timeScale at 0.
		Time.timeScale = 1;
		LoadCurrentLevel();
	}
	
	public static void LoadCurrentLevel()
	{
		ChangeScene.StartChange("Loading", 1f);
	}
	
	private void NextLevel()
	{
		// Advances nowLevel while it is below TotalLevelCount and returns to car select; after the
		// last level it goes to Cover. With 10 levels, level 9 becomes 10, and level 10 leads to
		// Cover.
		if (Main.Sington().nowLevel < Main.Sington().TotalLevelCount)
		{
			Main.Sington().nowLevel++;
			
			MainMenu ();
		}
		else //GAME OVER
		{
			Time.timeScale = 1;
			leaveGameLoading.LeaveGame("Cover");
		}
	}
	
	private void MainMenu()
	{
		Time.timeScale = 1;
		leaveGameLoading.LeaveGame("CarSelect");
	}
	
	private void SelectLevel()
	{
		Time.timeScale = 1;
		leaveGameLoading.LeaveGame("LevelSelect");
	}

	public void GameOver()
	{
		ui.inUI.localScale = Vector3.zero;
		ui.pause.localScale = Vector3.zero;
		ui.loseinfo.Show ();

		// Invoke waits in scaled time, so the 5-second delay depends on timeScale not being 0.
		Invoke("ShowGameOver", 5);
	}
	
	void ShowGameOver()
	{
		mainCamera.SetBlur();
		// Collapses the lose panel's y scale before the game-over screen appears.
		ui.loseinfo.transform.localScale = new Vector3(1,0,1);
		UITweenCtrl.SingTon().Show("GameOver");
		
		ui.ShowOverScreenDetailInfo ();
	}
	
	public void GameWin()
	{
		if(hasWin)
			return;

		hasWin = true;
		// Turns the car's damage flag off once the level is won.
		policeCar.SetDamageFlag(false);
		ui.inUI.localScale = Vector3.zero;
		ui.pause.localScale = Vector3.zero;
		Main.Sington().Play2DSound("Win", 1, 1, 0,0);
		Invoke("ShowGameWin", 3);
	}
	
	void ShowGameWin()
	{
		mainCamera.SetBlur();
		UITweenCtrl.SingTon().Show("GameWin");
		ui.winmenu.ShowInfo();
	}
	
	public static GameRunCtrl GetSingle()
	{
		return _single;
	}
	
	public void SkipMissionInfo()
	{
		mission.Skip();
	}
}
