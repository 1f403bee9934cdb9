using UnityEngine;

/// <summary>
/// The on-screen steering wheel (control type 0). A touch within radius pixels of its centre
/// gives xinput (steer) and yinput (gas, or brake below the centre), each -1 to 1.
/// </summary>
public class CarUICtrl : MonoBehaviour {

	public Camera uicamera;
	public float radius = 100;

	public bool isTouch;
	public float xinput;
	public float yinput;

	void Update () {
		if(Input.GetMouseButton(0)){
			Vector3 center = uicamera.WorldToScreenPoint(transform.position);
			Vector2 offset = new Vector2(Input.mousePosition.x - center.x, Input.mousePosition.y - center.y);

			if(offset.magnitude <= radius){
				isTouch = true;
				xinput = Mathf.Clamp(offset.x / radius, -1, 1);
				yinput = Mathf.Clamp(offset.y / radius, -1, 1);
				return;
			}
		}

		isTouch = false;
		xinput = 0;
		yinput = 0;
	}
}
