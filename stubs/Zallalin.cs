// Stand-in for the Zallalin store and ads SDK (outside code that can't be had here): the store answers unpaid and the ads only log.
using UnityEngine;

public class ZallalinComponent : MonoBehaviour {
	public virtual void BuySucceeded () {
	}
}

public class ZallalinSDK {
	static ZallalinSDK instance;

	public static ZallalinSDK Instance () {
		if (instance == null) {
			instance = new ZallalinSDK();
		}
		return instance;
	}

	public void BillItem (ZallalinComponent component, string key) {
		Debug.Log("BillItem " + key + ": not paid");
	}

	public void ShowInterstisialAdmob (string placement) {
		Debug.Log("ShowInterstisialAdmob " + placement);
	}

	public void CloseAdMobeInterstitialAllTheTime () {
		Debug.Log("CloseAdMobeInterstitialAllTheTime");
	}
}
