using UnityEngine;

/// <summary>
/// The HP bar over the police car.
/// </summary>
public class CarHpCtrl : MonoBehaviour {

	public Transform bar;

	public void SetHp(float fraction){
		// Kept within 0..1, so an overkill hit doesn't flip the bar.
		bar.localScale = new Vector3(Mathf.Clamp01(fraction), bar.localScale.y, bar.localScale.z);
	}
}
