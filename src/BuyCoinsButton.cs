/*
 * Shop entry that starts a purchase for its key and, when its BuySucceeded override runs, grants
 * addCoins, plays the buy sound, shows the floating coin gain and, for removeAd items, turns
 * interstitials off.
 */
using UnityEngine;

public class BuyCoinsButton : ZallalinComponent {
	public EasyFontTextMesh needmoneytxt;
	public EasyFontTextMesh addCoinstxt;
	public float needmoney;
	public int addCoins;
	public string key;
	public bool removeAd;
	public bool separatedCoinNumber = true;
	public void ClickBuy () {
		ZallalinSDK.Instance().BillItem(this, key);
	}
	
	public override void BuySucceeded ()
	{
		Buy();
	
		Debug.Log("BuyOK");
		if (removeAd) {
			ZallalinSDK.Instance().CloseAdMobeInterstitialAllTheTime();
		}
	}
	// Use this for initialization
	void Start () {
		needmoneytxt.Text = "$"+needmoney;
		addCoinstxt.Text = ""+addCoins;
		// With addCoins 10000 the label reads "10,000".
		if (separatedCoinNumber) {
			addCoinstxt.Text = Coins.ToSeparatedNumber(addCoinstxt.Text);
		}

		
	}

	void Buy()
	{

		Main.Sington ().Play2DSound ("Buy");
		Main.Sington().ChangeCoin(addCoins);
		GameObject.Find("Coins").GetComponent<Coins>().AddEffect(addCoins);
	}
}
