/*
 * Keeps one of three control-type sprites visible to match the saved "Ctrl" value, which defaults
 * to 2. Each SetCtrl method saves its value, activates only its own sprite and asks the running
 * GameRunCtrl, when one exists, to refresh its controls. Awake stores this instance for
 * GetInstance.
 */
using UnityEngine;

public class Setting : MonoBehaviour {

	public tk2dSprite ctrl1;
	public tk2dSprite ctrl2;
	public tk2dSprite ctrl3;
	
	private static Setting _instance;
	
	public static Setting GetInstance(){
		return Setting._instance;
	}
	
	public void Awake(){
		Setting._instance = this;
	}
	
	// Use this for initialization
	void Start () {
		
		Init();
	}
	
	public void Init(){
		
		// Values map unevenly: 1 selects ctrl1, 0 selects ctrl2 and 2 selects ctrl3; any other
		// saved value leaves the sprites as they are.
		if(PlayerPrefs.GetInt("Ctrl",2) == 1){
			SetCtrl1();
		}
		if(PlayerPrefs.GetInt("Ctrl",2) == 0){
			SetCtrl2();
		}
		if(PlayerPrefs.GetInt("Ctrl",2) == 2){
			SetCtrl3();
		}
		
	}
	
	void OnCover(){
		
		ChangeScene.StartChange("Cover",1f);
	}
	
	void SetCtrl1(){
		PlayerPrefs.SetInt("Ctrl",1);
		
		ctrl1.gameObject.SetActive(true);
		ctrl2.gameObject.SetActive(false);
		ctrl3.gameObject.SetActive(false);
		
		FreshControlType();
	}
	
	void SetCtrl2(){
		PlayerPrefs.SetInt("Ctrl",0);
		
		ctrl1.gameObject.SetActive(false);
		ctrl2.gameObject.SetActive(true);
		ctrl3.gameObject.SetActive(false);
		
		FreshControlType();
	}
	
	void SetCtrl3(){
		PlayerPrefs.SetInt("Ctrl",2);
		
		ctrl1.gameObject.SetActive(false);
		ctrl2.gameObject.SetActive(false);
		ctrl3.gameObject.SetActive(true);
		
		FreshControlType();
	}
	
	public void FreshControlType(){
		if(GameRunCtrl.GetSingle()!=null)
			GameRunCtrl.GetSingle().FreshControlType();
	}
}
