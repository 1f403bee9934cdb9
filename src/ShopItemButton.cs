/*
 * Sells an item in two ways: through SDK billing (ClickBuy, then BuySucceeded) or for in-game
 * coins after a confirm dialog (OnBuy, then BuyItem). Both paths count purchases in the
 * PlayerPrefs key itemname and refuse a sale when that count equals the itemname+"Max" key.
 */
using UnityEngine;

public class ShopItemButton : ZallalinComponent {
	
	public tk2dTextMesh text;
	public string itemname;
    public int cost = 1000;
    public EasyFontTextMesh priceText;
    public float realMoneyPrice;
	
	public string purchaseKey;
	
	public bool removeAd=false;
	
	public void ClickBuy(){
		// The stop condition is equality; if both keys are unset they both read 0, so the item
		// reports Max.
		if(PlayerPrefs.GetInt(itemname)== PlayerPrefs.GetInt(itemname+"Max")){
			Dialog.AddInfo(gameObject,"Item Max!","BuyItem",0.3f,true);
			return;
		}
		
		ZallalinSDK.Instance().BillItem(this,purchaseKey);
	}
	
	public override void BuySucceeded ()
	{
		Debug.Log("BuyOK");
		
		if(removeAd){
			ZallalinSDK.Instance().CloseAdMobeInterstitialAllTheTime();
		}

        PlayerPrefs.SetInt(itemname, PlayerPrefs.GetInt(itemname) + 1);
	}

    void Start()
    {
        text.text = " " + cost;
        text.Commit();

        priceText.Text = "$" + realMoneyPrice;
    }
	
	void OnBuy(){
        Dialog.AddInfo(gameObject, "Do you wanna buy\n this item?", "BuyItem", 0.3f, false);
	}

	void BuyItem(){
		
		if(PlayerPrefs.GetInt(itemname)== PlayerPrefs.GetInt(itemname+"Max")){
			Dialog.AddInfo(gameObject,"Item Max!","BuyItem",0.3f,true);
			return;
		}
		
		// The balance is checked before spending, so a cost equal to the balance is accepted.
		if(Main.Sington().coins>=cost){
			PlayerPrefs.SetInt(itemname,PlayerPrefs.GetInt(itemname)+1);
			Main.Sington().Play2DSound("Buy",1,1,0,0);
			Main.Sington().ChangeCoin(- cost);
		} else {
			Dialog.AddInfo(gameObject,"Not enough coins.","OnShop",0.3f,true);
		}
	}
}
