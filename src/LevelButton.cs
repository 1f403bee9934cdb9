/*
 * Builds one level tile from saved progress. Init loads the Resources prefab "Level" plus the
 * level number and copies its reward and first mission photo onto the tile. It then reads
 * PlayerPrefs keys for the three stars, the win flag and the unlock flag. The display states are
 * layered in order: SetOpen or SetNoOpen runs first, and SetLock, when the unlock key is 0, calls
 * SetNoOpen again before hiding the stars and showing the lock. Since level is read at the top of
 * Init, it must be set before Init runs.
 */
using UnityEngine;
using Holoville.HOTween;

public class LevelButton : MonoBehaviour {

	public int level=1;

	public MailAnimator noOpen;
	public MailAnimator open;
	public Transform lockObj;

	public tk2dSprite[] stars;
	public tk2dTextMesh leveltxt;

	public Color unlockColor;
    public Color lockColor;

    public bool islock =false;

    public tk2dSprite[] photos;

	public int money =1000;
	public tk2dTextMesh moneyText;
    public bool separatedCoinNumber = true;
	
	public string target="c0";
	
	public bool hasWin=false;
	
	public bool showInStart=true;
	
	public Transform[] selectedFrame;
	public Transform[] unselectedFrame;
	
	public Vector3 showScale = Vector3.one*0.375f; 

	// Use this for initialization
	void Start () {
		Init();
	}
	
	public void Init(){
		
		MissionCtrl missionCtrl = ((GameObject)Resources.Load("Level"+level)).GetComponent<MissionCtrl>();
		money = missionCtrl.money;
		target = missionCtrl.missionList[0].photoname;
		
		for(int i=0;i<photos.Length;i++){
			photos[i].SetSprite(target);
			
			moneyText.text = string.Empty+ money;

            if (separatedCoinNumber)
            {
                moneyText.text = Coins.ToSeparatedNumber(moneyText.text);
            }

			moneyText.Commit();
		}

		// Level 1 is written as unlocked on every call, so the first tile never reaches SetLock
		// below.
		PlayerPrefs.SetInt("Level"+1,1);
		leveltxt.text = level.ToString("00");
		leveltxt.color = unlockColor;
		leveltxt.Commit();
		
		// A star key that is 0 or was never saved greys that star; stars must hold at least three
		// sprites.
		if(PlayerPrefs.GetInt("Level"+level+"Star1",0)==0){
			stars[0].color = Color.gray;
		}
		if(PlayerPrefs.GetInt("Level"+level+"Star2",0)==0){
			stars[1].color = Color.gray;
		}
		if(PlayerPrefs.GetInt("Level"+level+"Star3",0)==0){
			stars[2].color = Color.gray;
		}
		
		if(PlayerPrefs.GetInt("Level"+level+"haswin",0)==1){
			hasWin=true;
		}
		
		if(showInStart && hasWin){
			SetOpen();
		} else {
			SetNoOpen();
		}


		// The unlock check runs last so its locked look replaces the open or unopened state chosen
		// above.
		if (PlayerPrefs.GetInt("Level" + level, 0) == 0)
		{
			SetLock();
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetLock(){
		
		SetNoOpen();
		
		stars[0].scale = Vector3.zero;
		stars[1].scale = Vector3.zero;
		stars[2].scale = Vector3.zero;
		
		lockObj.localScale = Vector3.one;
		
        // In a debug build the tile looks locked but islock stays false, so it can still be
        // selected.
        if (!Main.Sington().DebugVersion)
        {
            islock = true;
        }

        leveltxt.color = lockColor;

	}
	
	public void SetNoOpen(){
		stars[0].scale = showScale;
		stars[1].scale = showScale;
		stars[2].scale = showScale;
		
		lockObj.localScale = Vector3.zero;
		
		noOpen.Show();
		open.Hide();
	}
	
	public void SetOpen(){
		stars[0].scale = showScale;
		stars[1].scale = showScale;
		stars[2].scale = showScale;
		lockObj.localScale = Vector3.zero;
		
		noOpen.Hide();
		open.Show();
	}
	
	public void ToggleSelect(bool selectFlag){
		
		Vector3 scale = Vector3.one;
		
		// Selected and unselected frames always get opposite scales: one for shown, zero for
		// hidden.
		scale = selectFlag ? Vector3.one : Vector3.zero;
		
		for(int i=0;i<selectedFrame.Length;i++){
			selectedFrame[i].localScale = scale;
		}
		
		scale = !selectFlag ? Vector3.one : Vector3.zero;
		
		for(int i=0;i<unselectedFrame.Length;i++){
			unselectedFrame[i].localScale = scale;
		}
	}
}
