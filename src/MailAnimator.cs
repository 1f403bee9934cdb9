/*
 * Shows or hides its object by scale. Show also snaps the optional paper to a start position and
 * slides it out over 0.5 s with an expo ease-out.
 */
using UnityEngine;
using Holoville.HOTween;

public class MailAnimator : MonoBehaviour {
	
	public Transform paper;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void Show(){
		transform.localScale = Vector3.one;
	
		if(paper){
			paper.localPosition = new Vector3 (-0.4015472f, 0, -0.0198487f);
		
			HOTween.To(paper,.5f,new TweenParms().Prop("localPosition",new Vector3(-0.565f,0,-.012f)).Ease(EaseType.EaseOutExpo));
		} 
	}
	
	public void Hide(){
		transform.localScale = Vector3.zero;
	}
}
