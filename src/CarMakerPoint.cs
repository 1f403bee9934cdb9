using UnityEngine;

/// <summary>
/// A traffic spawn point on a road; it may make a car when the camera's sphere reaches it.
/// </summary>
public class CarMakerPoint : MonoBehaviour {

	public Vector3 forwd;
	public CurvySplineSegment target;
	// Set false where a criminal or the police car was placed.
	public bool iscanmake = true;

	void OnTriggerEnter(Collider other){
		if(other.gameObject.name == "CameraCtrl" && iscanmake){
			TrafficTest.single.CreatCars(forwd, transform.position, target);
		}
	}
}
