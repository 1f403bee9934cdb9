using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Shows and hides the scene's named panels by tweening their scale; a zero scale hides a panel.
/// </summary>
public class UITweenCtrl : MonoBehaviour {

	public List<TweenPanel> panels = new List<TweenPanel>();
	public float duration = 0.3f;

	private static UITweenCtrl _instance;

	public static UITweenCtrl SingTon(){
		return UITweenCtrl._instance;
	}

	void Awake () {
		UITweenCtrl._instance = this;
	}

	public void Show(string name){
		ScaleTo(name, Vector3.one);
	}

	public void Hide(string name){
		ScaleTo(name, Vector3.zero);
	}

	public void SetHide(string name){
		foreach(Transform panel in GetPanels(name)){
			HOTween.Kill(panel);
			panel.localScale = Vector3.zero;
		}
	}

	void ScaleTo(string name, Vector3 scale){
		// A new tween replaces the running one, so a quick show after a hide doesn't fight it.
		// Unscaled time, because Pause shows its panel just before timeScale goes to 0.
		foreach(Transform panel in GetPanels(name)){
			HOTween.Kill(panel);
			HOTween.To(panel, duration, new TweenParms().Prop("localScale", scale).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		}
	}

	// Every panel listed under the name; the list may hold a name more than once.
	List<Transform> GetPanels(string name){
		List<Transform> found = new List<Transform>();
		for(int i = 0; i < panels.Count; i++){
			if(panels[i].name == name)
				found.Add(panels[i].panel);
		}
		if(found.Count == 0)
			Debug.Log("UITweenCtrl: no panel " + name);
		return found;
	}
}

[System.Serializable]
public class TweenPanel
{
	public string name;
	public Transform panel;
}
