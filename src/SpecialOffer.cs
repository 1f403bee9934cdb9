/*
 * A one-shot offer. ClickBuy starts SDK billing under key; on success it adds AddCoin to the coin
 * total, optionally stops interstitial ads and destroys the offer object.
 */
using UnityEngine;

public class SpecialOffer : ZallalinComponent {

    public string key;
    public int AddCoin;

    public bool removeAd = false;

    public void ClickBuy()
    {
        ZallalinSDK.Instance().BillItem(this, key);
    }

    public override void BuySucceeded()
    {
        Main.Sington().coins += AddCoin;

        Debug.Log("BuyOK");

        if (removeAd)
        {
            ZallalinSDK.Instance().CloseAdMobeInterstitialAllTheTime();
        }

        Destroy(gameObject);
    }
}
