/*
 * Drives the level select screen. Start numbers each button by its list position, hooks its click
 * to OnLevel, re-runs its Init and restores the scroll bars from the saved current level. It then
 * defers Init by 0.01 s; the deferred Init highlights the current level and disables clicks on the
 * last lockLevelCount buttons. OnPlay writes nowLevel back to Main before loading the level.
 */
using UnityEngine;

public class LevelSelectCtrl : MonoBehaviour {
	
	public LevelButton[] levelButtonList;
	
	public int nowLevel = 0;
	public TargetPaper targetpaper;
	
	public Transform content;
	
	public tk2dUIScrollableArea area;
	public tk2dUIScrollbar bar;
	public DotScrollBar dotBar;
	
	public int lockLevelCount=30;

	// Use this for initialization
	void Start () {
		
		for(int i=0;i<levelButtonList.Length;i++){
			levelButtonList[i].GetComponent<tk2dUIItem>().OnClickUIItem += OnLevel;
			levelButtonList[i].level=i+1;
			levelButtonList[i].Init();
		}
		
		nowLevel = Main.Sington().nowLevel;
		
		if(bar!=null){
			bar.SetScrollPercentWithoutEvent((float)Main.Sington().nowLevel/Main.Sington().TotalLevelCount);
		}
		
		if(dotBar!=null){
			dotBar.SetScrollPercentWithoutEvent((float)(Main.Sington().nowLevel-1)/Main.Sington().TotalLevelCount);
		}
		
		Invoke("Init",0.01f);
		
		// With 60 buttons and lockLevelCount 30 this stores 30; the clamp keeps the result within
		// 0..60 if lockLevelCount is larger than the list or negative.
		Main.Sington().TotalLevelCount = Mathf.Clamp(levelButtonList.Length-lockLevelCount,0,levelButtonList.Length);

	}
	
	[ContextMenu("ReNameAndFillLevelNumber")]
	public void ReNameAndFillLevelNumber(){
		for(int i=0;i<levelButtonList.Length;i++){
			levelButtonList[i].level=i+1;
			levelButtonList[i].transform.SetSiblingIndex(i);
			levelButtonList[i].leveltxt.text = levelButtonList[i].level.ToString("00");
			levelButtonList[i].name = levelButtonList[i].level.ToString("00");
			levelButtonList[i].leveltxt.Commit();
		}
	}
	
	void Init(){
		
		OpenByIndex(Main.Sington().nowLevel);
		
		for(int i=levelButtonList.Length-1;i>=0;i--){
			// Indices from Length-lockLevelCount upward form the locked tail: with 60 buttons and
			// 30 locked, indices 30..59 (levels 31..60) stop taking clicks.
			if(i>=levelButtonList.Length-lockLevelCount){
				tk2dUIItem uiItem = levelButtonList[i].GetComponent<tk2dUIItem>();
				if(uiItem!=null){
					uiItem.enabled=false;
				}
			}
		}
	}
	
	void OnPlay(){

        Main.Sington().nowLevel = nowLevel;


		Main.Sington().SetNewNowLevel();

		GameRunCtrl.LoadCurrentLevel();

	}
	
	void OnShop(){
		ChangeScene.StartChange("Shop",1);
	}
	
	void OnBack(){
		ChangeScene.StartChange("CarSelect",1);
	}
	
	void OnLevel(tk2dUIItem evt){
		LevelButton btn = evt.GetComponent<LevelButton>();

        // A locked or already current button leaves the selection unchanged; a locked one then
        // gets the LOCKED dialog.
        if (btn.level != this.nowLevel && !btn.islock)
        {
            this.nowLevel = btn.level;

            Main.Sington().nowLevel = nowLevel;

            this.OpenByIndex(this.nowLevel);

        }

        if (btn.islock)
        {
            Dialog.AddInfo(gameObject, "LOCKED!\nPlease complete the previous mission first.", string.Empty, 0.2f, true);
        }

	}
	
	void OpenByIndex(int index){
		for(int i=0;i<levelButtonList.Length;i++){
			// Buttons with showInStart keep the state their Init chose. The others reset to
			// unopened unless locked, and the one matching index opens and shows its target on the
			// paper.
			if(!levelButtonList[i].showInStart){
				if(!levelButtonList[i].islock){
					levelButtonList[i].SetNoOpen();
				}
				if(levelButtonList[i].level == index){
					levelButtonList[i].SetOpen();
					
					targetpaper.ResetPhoto(levelButtonList[i].target,levelButtonList[i].money);
				}
			}
			if(levelButtonList[i].level == Main.Sington().nowLevel){
				levelButtonList[i].ToggleSelect(true);
			} else {
				levelButtonList[i].ToggleSelect(false);
			}
		}

	}
	
	void Update(){
	    
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            
        }
	}
	
}
