using UnityEngine;

public class ButtonKeepRotation : MonoBehaviour {

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Resets world rotation every frame, so the button stays upright even when its parent
		// rotates.
		transform.eulerAngles = Vector3.zero;
	}
}
