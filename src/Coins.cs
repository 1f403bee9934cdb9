/*
 * Coin display: each frame shows Main's balance, AddEffect floats a fading "+n" label, and
 * ToSeparatedNumber groups digits for labels.
 */
using UnityEngine;
using Holoville.HOTween;
public class Coins : MonoBehaviour {
	public EasyFontTextMesh text;
	public EasyFontTextMesh addtext;
	public GameObject addButton;
	public string shopSceneName = "Shop";
	void Start()
	{
		if(Application.loadedLevelName == shopSceneName){
			addButton.SetActive(false);
		}
	}
	void OnShop()
	{
		ChangeScene.StartChange ("Shop", 1);
	}

	/// <summary>
	/// Resets the label to its start spot in opaque yellow, then over 0.5 s lifts it 0.16 and fades
	/// alpha to zero, so repeat calls restart the effect.
	/// </summary>
	public void AddEffect(int count)
	{
		addtext.Text = "+"+count;
		addtext.transform.localPosition = new Vector3 (-0.253f, 0, -0.16f);
		addtext.FontColorBottom = new Color (1, 1, 0, 1);
		addtext.FontColorTop = new Color (1, 1, 0, 1);
		HOTween.To (addtext.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (-0.253f, 0.16f, -0.16f)));
		HOTween.To (addtext, 0.5f, new TweenParms ().Prop ("FontColorTop", new Color (1, 1, 0, 0)));
		HOTween.To (addtext, 0.5f, new TweenParms ().Prop ("FontColorBottom", new Color (1, 1, 0, 0)));
	}
	
	void Update ()
	{
		text.Text = ""+Main.Sington ().coins;
	}
	public static string ToSeparatedNumber(string targetString,int targetSeparatedCount = 3,string targetSeparatedString = ",")
	{
		string tempString = targetString;
		int digitCount = 0;
		int pointIndex = targetString.LastIndexOf (".");
		if (pointIndex == -1) {
			pointIndex = targetString.Length;
		}
		// Walks left from the decimal point inserting a separator before every third digit but
		// never at index 0; "1234567" gains commas at index 4 then 1, giving "1,234,567", while
		// "123456" becomes "123,456".
		for (int i = pointIndex-1; i >= 0; i--) {

			digitCount ++;
			if(digitCount % targetSeparatedCount == 0 && digitCount != 0 && i != 0)
			{
				tempString =  tempString.Insert(i,targetSeparatedString);
			}
		}
		return tempString;
	}
}
