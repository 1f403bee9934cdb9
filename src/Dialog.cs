using UnityEngine;

/// <summary>
/// A message box built in code: the text with Yes and No, or with OK alone.
/// </summary>
public class Dialog : MonoBehaviour {

	public GameObject target;
	public string callBack;

	public static void AddInfo(GameObject target, string info, string callBack, float textSize, bool onlyInfo = false){
		GameObject go = new GameObject("Dialog");
		Dialog dialog = go.AddComponent<Dialog>();
		dialog.target = target;
		dialog.callBack = callBack;

		EasyFontTextMesh text = new GameObject("Info").AddComponent<EasyFontTextMesh>();
		text.transform.parent = go.transform;
		text.transform.localPosition = new Vector3(0, 0.3f, 0);
		text.Text = info;
		text.Size = textSize;

		if(onlyInfo){
			dialog.AddButton("OK", new Vector3(0, -0.4f, 0)).OnClick += dialog.OnOK;
		} else {
			dialog.AddButton("Yes", new Vector3(-0.6f, -0.4f, 0)).OnClick += dialog.OnYes;
			dialog.AddButton("No", new Vector3(0.6f, -0.4f, 0)).OnClick += dialog.OnNo;
		}
	}

	tk2dUIItem AddButton(string label, Vector3 position){
		GameObject button = new GameObject(label);
		button.transform.parent = transform;
		button.transform.localPosition = position;

		EasyFontTextMesh text = button.AddComponent<EasyFontTextMesh>();
		text.Text = label;

		return button.AddComponent<tk2dUIItem>();
	}

	void OnYes(){
		Close();
		// The target may open a dialog of its own, so this one is closed first.
		if(!string.IsNullOrEmpty(callBack) && target != null){
			target.SendMessage(callBack);
		}
	}

	void OnNo(){
		Close();
	}

	void OnOK(){
		Close();
	}

	void Close(){
		Destroy(gameObject);
	}
}
