using UnityEngine;

public class ItemsInfo : MonoBehaviour {
	public EasyFontTextMesh boost;
	public EasyFontTextMesh oil;
	public EasyFontTextMesh emp;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnShop()
	{
		// Tells the shop scene to open on the item section.
		Shop.showItemFirst = true;
		ChangeScene.StartChange ("Shop", 1);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Reads the prefs every frame, so purchases and usage made elsewhere show up without an
		// event.
		boost.Text = ""+PlayerPrefs.GetInt("Boost",0);
		oil.Text = ""+PlayerPrefs.GetInt("Oil",0);
		emp.Text = ""+PlayerPrefs.GetInt("Emp",0);
	}
}
