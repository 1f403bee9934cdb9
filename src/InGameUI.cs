/*
 * Holds the HUD references and the button state that GameRunCtrl reads each frame. The steer
 * handlers set steerdir to -1, 0 or 1, the gas and brake handlers set motodir, and each release
 * resets the value to 0. It also places HUD elements over world objects, shows the time in
 * seconds, and types out the game-over text with a looping keyboard sound.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 游戏内UI控制器
/// </summary>
public class InGameUI : MonoBehaviour 
{
	public CarUICtrl carDir;                //方向轮盘 
	public WinMenu winmenu;
	public Camera uicamera;   
	public Card card;                       //任务卡片
	public Transform inUI;                  //游戏的界面
	public Transform pause;                 //暂停界面
	public LoseInfo loseinfo;               //丢失警车所显示的界面

	public EasyFontTextMesh overDetailInfo;       
	public float overDetailInfoDuration = 0;  
	public float overDetailInfoDelay = 0;
	  
	public MiniMap minimap;                 //小地图
	public tk2dUIItem gasButton;            //加速键
	public tk2dUIItem breakButton;          //刹车键
	public tk2dUIItem leftButton;           //左转向
	public tk2dUIItem rightButton;          //右转向  
	
	public int motodir = 0;
	public int steerdir = 0;

	public EasyFontTextMesh timeTxt;        //文本计时器
	public tk2dUIToggleButton lightButton;  //灯光
	public AudioSource keyboardSound;
	
	void Start () 
	{

	}
	
	/// <summary>
	/// Projects the world point through the main camera to the screen and back through the UI
	/// camera, then sets z to 100 beyond the UI camera.
	/// </summary>
	public void ShowSceneUI(Transform target, Transform targetui, Vector3 offset)
	{
		Vector3 pos = uicamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(target.position + offset) );
		pos.z = uicamera.transform.position.z + 100;
		targetui.rotation = Quaternion.identity;
		targetui.position = pos;
	}
	
	public void SetTime(int stime)
	{
		timeTxt.Text = stime.ToString() + "s";
	}
	
	public void DownLeft()
	{
		steerdir = -1;
	}
	
	public void UpLeft()
	{
		steerdir = 0;
	}
	
	public void UpRight()
	{
		steerdir = 0;
	}
	
	public void DownRight()
	{
		steerdir = 1;
	}
	
	private void DownGas()
	{
		motodir = 1;
	}
	
	private void UpGas()
	{
		motodir = 0;
	}
	
	private void DownBreak()
	{
		motodir = -1;
	}
	
	private void UpBreak()
	{
		motodir = 0;
	}

	public void ShowOverScreenDetailInfo()
	{
		if (overDetailInfo != null)
		{
			// Saves the full text, clears it, and linearly tweens Text back to it so it appears
			// over the duration. The keyboard sound starts after the same delay and stops when the
			// tween completes.
			string finalText = overDetailInfo.Text;
			overDetailInfo.Text = string.Empty;
			Invoke ("PlayKeyBoardSound", overDetailInfoDelay);
			HOTween.To(overDetailInfo, overDetailInfoDuration, new TweenParms().Prop("Text", finalText).Ease(EaseType.Linear).Delay(overDetailInfoDelay).OnComplete(StopKeyBoardSound));
		}
	}

	public void PlayKeyBoardSound()
	{
		if (keyboardSound != null)
		{
			// Mute follows the global sound setting each time playback starts.
			keyboardSound.mute = !Main.Sington().isSoundOn;
			keyboardSound.loop = true;
			if (!keyboardSound.isPlaying)
			{
				keyboardSound.Play();
			}
		}
	}

	public void StopKeyBoardSound()
	{
		if (keyboardSound != null && keyboardSound.isPlaying)
		{
			keyboardSound.Stop();
		}
	}
}
