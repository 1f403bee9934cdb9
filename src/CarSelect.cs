/*
 * Car selection screen where nowIndex is the shared cursor every handler reads. Left and right
 * move it, call Fresh to redraw lock panels, arrows, prices and stat bars, then slide the cars row
 * while a lift sound plays. Locked cars are bought with coins through a confirm dialog or with
 * real money through BillItem; both paths unlock the car at nowIndex and call Fresh again. Next
 * saves the chosen car name in Main and loads level selection.
 */
using UnityEngine;
using Holoville.HOTween;
public class CarSelect : ZallalinComponent 
{
	public Transform cars;
	public int nowIndex = 0;
	public CarSelectButton[] carLists;
	/// <summary>
	/// Row position for index n is carOffset * -n, so with the default one-vector index 2 puts the
	/// row at (-2,-2,-2).
	/// </summary>
	public Vector3 carOffset = Vector3.one ;
	
	public Vector2 infoDimensionsVector;
	public float dimensionsUnit = 20;
	public float dimensionsSpeed = 200;
	
	public GameObject rightButton;
	public GameObject leftButton;
	public GameObject nextButton;
	public EasyFontTextMesh needMoneyText;

	public EasyFontTextMesh needRealMoneyText;

	/// <summary>
	/// Cars at or past this index can't be unlocked by either path; the unlock handlers only log
	/// them.
	/// </summary>
	public int canSelectAbleCount = 20;
	public Transform[] carinfobar;
	
	public string notice = string.Empty;
	
	public float pressTime = 0;
	public bool menuDown = false;
	
	public AudioSource liftSound;
	
	public bool controlLiftLoop = true;
	public bool stopLiftSoundWithEndTween = true;
	
	public Transform coinUnlockButton;
	public Transform realUnlockButton;
	public float changeCarDuration = 1f;
	public Vector3 shakeInitScale = Vector3.one * 0.8f;
	public Vector3 shakeScaleValue = Vector3.one * 0.8f;
	public float shakeDuration = 0.5f;
	public EaseType easeType = EaseType.Linear;
	// Use this for initialization
	void Start () 
	{
		if(liftSound)
			liftSound.loop = true;

		if (!AudioController.IsPlaying ("music")) {
			Main.Sington ().PlayMusic ("music");
		}
		// Matches the saved car by name, forces it unlocked and snaps the row to it with a
		// zero-length tween; with no match nowIndex keeps its inspector value.
		for (int i = 0; i < carLists.Length; i++) {
			if(carLists[i].carName == Main.Sington().nowCar)
			{
				nowIndex = i;
				carLists[i].islock = false;
				HOTween.To(cars, 0f, new TweenParms().Prop("localPosition",carOffset * (-nowIndex)));
			}
		}
		
		if (Main.Sington().DebugVersion) {
			for(int i = 0; i < carLists.Length; i++)
			{
				if(i<canSelectAbleCount)
					carLists[i].islock = false;
			}
		}

		Fresh ();
	}

	void Update()
	{
		if (Main.Sington ().DebugVersion) {
			// Hold time is reset on press, accumulated each frame while down, and reported once
			// more with deal set on release.
			if (Input.GetMouseButtonDown(0)) {
				pressTime = 0;
				menuDown = true;
			}
			if(menuDown)
			{
				pressTime+=Time.deltaTime;
				DealPressTime();
			}else{
				notice = string.Empty;
			}
		
			if(Input.GetMouseButtonUp(0))
			{
				menuDown = false;
				DealPressTime(true);
				
			}
		}
	}
	
	public void DealPressTime(bool deal = false)
	{
		
	}
	
	/// <summary>
	/// Must run after nowIndex or a lock state changes; the buy paths call UnLock first so this
	/// sees the car as open.
	/// </summary>
	private void Fresh()
	{
		carLists [nowIndex].ResetRotation ();
		if (carLists [nowIndex].islock) {
			UITweenCtrl.SingTon().Show("Lock");
			nextButton.transform.localScale = Vector3.zero;
			// Both prices above -1 shows the combined panel; otherwise a coin price of -1 or below
			// means real money only, so a car with both at -1 still gets the real-money panel.
			if(carLists[nowIndex].needMoney>-1&&carLists[nowIndex].needRealMoney>-1){
				UITweenCtrl.SingTon().Show("LockRealMoneyAndCoin");
			}else{
				if(carLists[nowIndex].needMoney<=-1)
				{
					UITweenCtrl.SingTon().Show("LockRealMoney");
					UITweenCtrl.SingTon().Hide("LockCoin");
				}else{
					UITweenCtrl.SingTon().Show("LockCoin");
					UITweenCtrl.SingTon().Hide("LockRealMoney");
				}
			}
		} else {
			UITweenCtrl.SingTon().Hide("Lock");
			nextButton.transform.localScale = Vector3.one;
		}
		
		
		if (nowIndex == 0) {
			leftButton.transform.localScale = Vector3.zero;
		}
		else
		{
			leftButton.transform.localScale = Vector3.one;
		}
		
		if (nowIndex == carLists.Length - 1) {
			rightButton.transform.localScale = Vector3.zero;
		}
		else
		{
			rightButton.transform.localScale = Vector3.one;
		}

		needMoneyText.Text = " "+carLists[nowIndex].needMoney;
		needRealMoneyText.Text = "$"+carLists[nowIndex].needRealMoney;
		// Each bar grows at a fixed speed toward its stat times infoDimensionsVector.x, snapped
		// down by GetUnitDimension.
		HOTween.To (carinfobar [0].GetComponent<tk2dTiledSprite> (), dimensionsSpeed, new TweenParms().Prop ("dimensions", new Vector2 (GetUnitDimension (carLists [nowIndex].speed * infoDimensionsVector.x), infoDimensionsVector.y)).Ease(EaseType.Linear).SpeedBased());
		HOTween.To (carinfobar [1].GetComponent<tk2dTiledSprite> (), dimensionsSpeed, new TweenParms().Prop ("dimensions", new Vector2 (GetUnitDimension (carLists [nowIndex].deFense * infoDimensionsVector.x), infoDimensionsVector.y)).Ease(EaseType.Linear).SpeedBased());
		HOTween.To (carinfobar [2].GetComponent<tk2dTiledSprite> (), dimensionsSpeed, new TweenParms().Prop ("dimensions", new Vector2 (GetUnitDimension (carLists [nowIndex].hp * infoDimensionsVector.x), infoDimensionsVector.y)).Ease(EaseType.Linear).SpeedBased());
	}
	
	/// <summary>
	/// Truncates toward zero to a whole multiple of dimensionsUnit: 47 with unit 20 gives (int)2.35
	/// * 20 = 40.
	/// </summary>
	public float GetUnitDimension(float sourceValue)
	{
		return (int)(sourceValue / dimensionsUnit) * dimensionsUnit;
	}
	
	
	void UnlockCar()
	{
		if (nowIndex < canSelectAbleCount) {
						Dialog.AddInfo (gameObject, "Do you want to unlock \nthis police car?", "BuyCar", 0.3f);
				} else {
						Debug.Log (carLists [nowIndex].name + " unSelectable");
				}
	}
	void UnlockCarRealMoney()
	{
		if (nowIndex < canSelectAbleCount) {
			if(carLists[nowIndex].islock)
			{
				ZallalinSDK.Instance().BillItem(this, carLists[nowIndex].needRealMoneyKey);
			}
		} else {
			Debug.Log (carLists [nowIndex].name + " unSelectable");
		}

	}
	/// <summary>
	/// Unlocks whichever car nowIndex points at when this runs.
	/// </summary>
	public override void BuySucceeded ()
	{
		Debug.Log ("BuySucceeded : " + nowIndex);
		carLists[nowIndex].UnLock();
		Fresh ();
		Main.Sington ().Play2DSound ("CarMoto", 1, 1, 0.2f);
	}
	void BuyCar()
	{
		if (Main.Sington ().coins >= carLists [nowIndex].needMoney) {
			Main.Sington().ChangeCoin(-carLists[nowIndex].needMoney);
			carLists[nowIndex].UnLock();
			Fresh ();
			Main.Sington ().Play2DSound ("Buy");
			Main.Sington ().Play2DSound ("CarMoto", 1, 1, 0.2f);
		} else {
			Dialog.AddInfo(gameObject, "Not enough coins! Do you \nwant to buy some?", "OnShop", 0.25f);
		}
	}
	
	void OnShop()
	{
		ChangeScene.StartChange ("Shop", 1);
	}
	
	void OnNext()
	{
		Main.Sington ().nowCar = carLists [nowIndex].carName;
		Main.Sington ().SetNowCar ();
		ChangeScene.StartChange ("LevelSelect", 1);
	}
	
	void OnRight()
	{
		if (nowIndex < carLists.Length-1) {
			nowIndex++;
			Fresh();
			// Killing the tween by id first keeps rapid presses from stacking moves on the row;
			// the lift sound restarts only if it had stopped.
			HOTween.Kill("ChangeCar");
			PlayLiftingSound();
			HOTween.To (cars, changeCarDuration, new TweenParms().Prop ("localPosition",carOffset* (-nowIndex)).Id("ChangeCar").OnComplete(StopLiftingSound));
		}
	}
	
	public void PlayLiftingSound()
	{
		if(liftSound != null)
		{
			if(controlLiftLoop)
			{
				liftSound.loop = true;
			}
			liftSound.mute = !Main.Sington().isSoundOn;
			if(!liftSound.isPlaying)
			liftSound.Play();
		}
	}
	
	/// <summary>
	/// Runs as the row tween's OnComplete; without stopLiftSoundWithEndTween, a clip whose loop was
	/// cleared plays to its end.
	/// </summary>
	public void StopLiftingSound()
	{
		if(liftSound != null)
		{
			if(controlLiftLoop)
			{
				liftSound.loop = false;
			}
			if(stopLiftSoundWithEndTween)
			{
				if(liftSound.isPlaying)
				liftSound.Stop();
			}
		}
	}
	void OnLeft()
	{
		
		if (nowIndex > 0) {
			nowIndex--;
			Fresh();
			HOTween.Kill("ChangeCar");
			PlayLiftingSound();
			HOTween.To (cars, changeCarDuration, new TweenParms().Prop ("localPosition",carOffset * (-nowIndex)).Id("ChangeCar").OnComplete(StopLiftingSound));

		}
		
	}
	
	void OnBack()
	{
		ChangeScene.StartChange ("Cover", 1);
	}
	/// <summary>
	/// Kills running scale tweens, resets both unlock buttons to shakeInitScale, then pulses them
	/// to shakeScaleValue and back as a two-loop yoyo.
	/// </summary>
	public void ShakeUnlockButton()
	{
		HOTween.Kill(coinUnlockButton);
		HOTween.Kill(realUnlockButton);
		coinUnlockButton.localScale = shakeInitScale;
		realUnlockButton.localScale = shakeInitScale;
		HOTween.To(coinUnlockButton,shakeDuration,new TweenParms().Prop("localScale",shakeScaleValue).Loops(2,LoopType.Yoyo).Ease(easeType));
		HOTween.To(realUnlockButton,shakeDuration,new TweenParms().Prop("localScale",shakeScaleValue).Loops(2,LoopType.Yoyo).Ease(easeType));
	}
}
