/*
 * Plays a spilled oil patch: it grows to scale 10 and fades in over half a second. After overTime
 * seconds it fades out and destroys itself when that tween completes.
 */
using UnityEngine;
using Holoville.HOTween;

public class OIL : MonoBehaviour {
	public float overTime = 5;
	// Use this for initialization
	void Start () {
		// The patch starts fully transparent so the first tween can fade it in.
		renderer.material.color = new Color(1,1,1,0);

		HOTween.To(transform, 0.5f,new TweenParms()
		           .Prop("localScale", new Vector3(10,10,10))
		           .Ease(EaseType.EaseOutExpo)
		           );

		HOTween.To(renderer.material, 0.5f,new TweenParms()
		           .Prop("color", Color.white)
		           .Ease(EaseType.EaseOutExpo)
		           );
		Invoke("Over",overTime);
	}

	void Over()
	{
		HOTween.To(renderer.material, 0.5f,new TweenParms()
		           .Prop("color", new Color(1,1,1,0))
		           .Ease(EaseType.Linear)
		           .OnComplete(DestroyOil)
		           );
	}

	void DestroyOil()
	{
		GameObject.Destroy(gameObject);
	}
}
