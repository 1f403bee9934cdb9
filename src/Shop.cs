/*
 * Opens the shop on the coin page unless showItemFirst was set beforehand, in which case the item
 * page shows. Start then clears the flag, so the next visit defaults to coins again.
 */
using UnityEngine;

public class Shop : MonoBehaviour {
	
	public static bool showItemFirst=false;
	
	void OnHome(){
		ChangeScene.StartChange("Cover",1f);
	}
	
	void OnBack(){
		ChangeScene.StartChange(ChangeScene.lastSceneName,3f);
	}
	
	public void Start(){
		if(showItemFirst)
			ShowItems();
		else
			ShowCoins();
		
		showItemFirst=false;
	}
	
	void OnMoreGame(){
		Main.Sington().MoreGames();
	}
	
	public void ShowCoins(){
		UITweenCtrl.SingTon().Show("Coins");
		UITweenCtrl.SingTon().Hide("Items");
	}
	
	public void ShowItems(){
		UITweenCtrl.SingTon().Hide("Coins");
		UITweenCtrl.SingTon().Show("Items");
	}
}
