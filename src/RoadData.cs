/*
 * Links one end of a road spline to the TrafficCube on this object's parent. After a short delay,
 * Init tags whichever visible end control point lies closer to this object.
 */
using UnityEngine;

public class RoadData : MonoBehaviour {

	public bool  issmallway;
	public CurvySpline  road;
	public RoadType  roadType;

	// Use this for initialization
	void Start () {
		if(road != null)
		{
			Invoke("Init",0.05f);
		}
	}
	
	public void Init () {
		Vector3 firstPosition = road.FirstVisibleControlPoint.transform.position;
		Vector3 lastPosition = road.LastVisibleControlPoint.transform.position;
		// When both ends are the same distance away, the first control point is tagged.
		if(Vector3.Distance(transform.position,firstPosition) > Vector3.Distance(transform.position,lastPosition))
		{
			road.LastVisibleControlPoint.trafficCube = transform.parent.GetComponent<TrafficCube>();
		}
		else
		{
			road.FirstVisibleControlPoint.trafficCube = transform.parent.GetComponent<TrafficCube>();
		}
	}

	public enum RoadType
	{
		IN,
		OUT,
		INANDOUT,
	}
	
}
