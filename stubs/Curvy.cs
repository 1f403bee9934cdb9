// Stand-in for the Curvy spline plug-in (outside code that can't be had here): a spline is its CurvySplineSegment children, in child order.
using UnityEngine;

public class CurvySpline : MonoBehaviour {
	public bool AutoRefresh = true;
	public bool AutoRefreshLength = true;
	public bool AutoRefreshOrientation = true;

	public List<CurvySplineSegment> ControlPoints {
		get {
			List<CurvySplineSegment> points = new List<CurvySplineSegment>();
			for (int i = 0; i < transform.childCount; i++) {
				CurvySplineSegment point = transform.GetChild(i).GetComponent<CurvySplineSegment>();
				if (point != null) {
					points.Add(point);
				}
			}
			return points;
		}
	}

	public List<CurvySplineSegment> Segments {
		get {
			List<CurvySplineSegment> points = ControlPoints;
			if (points.Count > 0) {
				points.RemoveAt(points.Count - 1);
			}
			return points;
		}
	}

	public CurvySplineSegment FirstVisibleControlPoint {
		get {
			List<CurvySplineSegment> points = ControlPoints;
			return points.Count > 0 ? points[0] : null;
		}
	}

	public CurvySplineSegment LastVisibleControlPoint {
		get {
			List<CurvySplineSegment> points = ControlPoints;
			return points.Count > 0 ? points[points.Count - 1] : null;
		}
	}

	/// <summary>
	/// This stub does nothing here and ignores all three flags, while Curvy's RefreshImmediately
	/// recomputes the spline from its control points.
	/// </summary>
	public void RefreshImmediately (bool refreshLength, bool refreshOrientation, bool skipIfInitialized) {
	}
}

public class CurvySplineSegment : MonoBehaviour {
	public TrafficCube trafficCube;

	public CurvySpline Spline {
		get { return transform.parent != null ? transform.parent.GetComponent<CurvySpline>() : null; }
	}

	public int ControlPointIndex {
		get {
			CurvySpline spline = Spline;
			return spline != null ? spline.ControlPoints.IndexOf(this) : -1;
		}
	}

	public bool IsLastControlPoint {
		get {
			CurvySpline spline = Spline;
			return spline != null && ControlPointIndex == spline.ControlPoints.Count - 1;
		}
	}

	public Transform Transform {
		get { return transform; }
	}
}
