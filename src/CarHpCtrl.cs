using UnityEngine;

/// <summary>
/// The HP bar over the police car.
/// </summary>
public class CarHpCtrl : MonoBehaviour {

	public Transform bar;

	public void SetHp(float fraction){
		bar.localScale = new Vector3(fraction, bar.localScale.y, bar.localScale.z);
	}
}
