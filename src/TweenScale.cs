using UnityEngine;
using Holoville.HOTween;

public class TweenScale : MonoBehaviour {

	public EaseType type;
	public Vector3 targetScale = Vector3.one;
	public float duration = 0.5f;
	public LoopType loopType;
	public bool isRelactive = true;
	public bool isLoop =true;

	// Use this for initialization
	void Start () {
		// With isRelactive true, targetScale is added to the current scale. A loop count of -1
		// repeats forever, with the ease set in type.
		HOTween.To(transform,duration,new TweenParms().Prop("localScale",targetScale,isRelactive).Loops(isLoop?-1:1,loopType).Ease(type));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
