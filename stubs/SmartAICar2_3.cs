// Stand-in for the AI driver that drives the criminals' cars along a Curvy road (outside code that can't be had here).
using UnityEngine;

public class SmartAICar2_3 : MonoBehaviour {
	public int currentWaypoint;
	public float speed = 12;
	public float nearDistance = 3;
	CurvySpline road;

	public void RefrashRoad (CurvySpline spline) {
		road = spline;
	}

	void FixedUpdate () {
		Rigidbody body = rigidbody;
		if (road == null || body == null) {
			return;
		}
		List<CurvySplineSegment> points = road.ControlPoints;
		if (points.Count == 0) {
			return;
		}
		currentWaypoint = Mathf.Clamp(currentWaypoint, 0, points.Count - 1);
		Vector3 offset = Flat(points[currentWaypoint].transform.position - transform.position);
		if (offset.magnitude < nearDistance) {
			if (currentWaypoint == points.Count - 1) {
				body.velocity = Vector3.zero;
				return;
			}
			currentWaypoint++;
			offset = Flat(points[currentWaypoint].transform.position - transform.position);
		}
		if (offset.magnitude < 0.001f) {
			body.velocity = Vector3.zero;
			return;
		}
		Vector3 dir = offset.normalized;
		transform.rotation = Quaternion.LookRotation(dir);
		body.velocity = dir * speed;
	}

	static Vector3 Flat (Vector3 v) {
		return new Vector3(v.x, 0, v.z);
	}
}
