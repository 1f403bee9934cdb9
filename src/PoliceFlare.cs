using UnityEngine;
using Holoville.HOTween;

public class PoliceFlare : MonoBehaviour {
	public LensFlare  light;
	// Use this for initialization
	void Start () {
		// The flare colour loops back and forth to blue every half second for as long as it
		// exists.
		HOTween.To(light,0.5f,new TweenParms()
		           .Prop("color",Color.blue)
		           .Ease(EaseType.EaseInOutSine)
		           .Loops(-1,LoopType.YoyoInverse)
		           );
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
