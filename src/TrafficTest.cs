/*
 * Sets up NPC road traffic on splines. TrafficCube keeps the road ends at a junction in four
 * direction lists and chooses which outgoing roads a car may take next. TrafficTest makes itself
 * the static single, can refresh the splines and match spline ends to the RoadData entries of each
 * cube, and 0.1 s later collects control points, lays spawn markers along every road and starts
 * the mission. Cars are then spawned, moved or recycled through the markers and the nousecar pool.
 * TrafficCube.Start drops RoadData with no road, so roads assigned by CaculatorTrafficCube survive
 * only if that assignment happens before the cube's Start.
 */
using UnityEngine;
using System.Collections.Generic;
public class TrafficCube : MonoBehaviour
{
    public List<RoadData> up = new List<RoadData>();
    public List<RoadData> down = new List<RoadData>();
    public List<RoadData> right = new List<RoadData>();
    public List<RoadData> left = new List<RoadData>();

	// Use this for initialization
    void Start()
    {
        // Each list is rebuilt with only the entries whose road is set, so later scans never meet
        // an entry with no spline.
        List<RoadData> withRoad=new List<RoadData>();
        foreach(RoadData rd in up)
        {
            if(rd.road!=null)
            {
                withRoad.Add(rd);
                
            }
           
        }
        up = withRoad;

        withRoad = new List<RoadData>();
        foreach (RoadData rd in down)
        {
            if (rd.road != null)
            {
                withRoad.Add(rd);

            }

        }
        down = withRoad;

        withRoad = new List<RoadData>();
        foreach (RoadData rd in right)
        {
            if (rd.road != null)
            {
                withRoad.Add(rd);

            }

        }
        right = withRoad;

        withRoad = new List<RoadData>();
        foreach (RoadData rd in left)
        {
            if (rd.road != null)
            {
                withRoad.Add(rd);

            }

        }
        left = withRoad;
	}
    /// <summary>
    /// Scans up, down, right and left in that order and collects the OUT roads a car on selfRoad
    /// may turn into. Small-way roads are admitted only by chance, so repeated calls can return
    /// different lists, and the result may be empty.
    /// </summary>
    public List<CurvySpline> ReturnCanUseRoad(CurvySpline selfRoad)
    {
        List<CurvySpline> newCanUseWayList = new List<CurvySpline>();
        
        for (int i = 0; i < up.Count;i++ )
        {
            // Reaching the entry for selfRoad removes one occurrence of every road in this same
            // list from the result and stops scanning this list, so this side's roads, and any
            // after selfRoad, are dropped while the other lists still contribute.
            if (up[i].road == selfRoad)
            {
                for (int u = 0; u < up.Count; u++)
                {
                    newCanUseWayList.Remove(up[u].road );
                }
                
                break;
            }
            if (up[i].roadType == RoadData.RoadType.OUT)
           {
                if (up[i].issmallway)
                {
                    // With smallway 0.1, a draw of 0.05 admits the small road and a draw of 0.5
                    // skips it, so about one call in ten offers it.
                    if (Random.Range(0f, 1f) <= TrafficTest.single.smallway)
                    {
                        newCanUseWayList.Add(up[i].road);
                    }

                }
                else
                {
                    newCanUseWayList.Add(up[i].road);
                }
           }

           
        }
        for (int i = 0; i < down.Count; i++)
        {
            if (down[i].road == selfRoad)
            {
                for (int u = 0; u < down.Count; u++)
                {
                    newCanUseWayList.Remove(down[u].road);
                }

                break;
            }
            if (down[i].roadType == RoadData.RoadType.OUT)
            {
              
                if (down[i].issmallway)
                {
                    if (Random.Range(0f, 1f) <= TrafficTest.single.smallway)
                    {
                        newCanUseWayList.Add(down[i].road);
                    }

                }
                else
                {
                    newCanUseWayList.Add(down[i].road);
                }
            }
        }
        for (int i = 0; i < right.Count; i++)
        {
            if (right[i].road == selfRoad)
            {
                for (int u = 0; u < right.Count; u++)
                {
                    newCanUseWayList.Remove(right[u].road);
                }

                break;
            }
            if (right[i].roadType == RoadData.RoadType.OUT)
            {
                if (right[i].issmallway)
                {
                    if (Random.Range(0f, 1f) <= TrafficTest.single.smallway)
                    {
                        newCanUseWayList.Add(right[i].road);
                    }

                }
                else
                {
                    newCanUseWayList.Add(right[i].road);
                }
            }
        }
        for (int i = 0; i < left.Count; i++)
        {
            if (left[i].road == selfRoad)
            {
                for (int u = 0; u < left.Count; u++)
                {
                    newCanUseWayList.Remove(left[u].road);
                }

                break;
            }
            if (left[i].roadType == RoadData.RoadType.OUT)
            {
                if (left[i].issmallway)
                {
                    if (Random.Range(0f, 1f) <= TrafficTest.single.smallway)
                    {
                        newCanUseWayList.Add(left[i].road);
                    }

                }
                else
                {
                    newCanUseWayList.Add(left[i].road);
                }
            }
        }
        return newCanUseWayList;
    }

}
public class TrafficTest : MonoBehaviour
{
    /// <summary>
    /// Filled in Init with every control point of every road.
    /// </summary>
    public List<CurvySplineSegment> pointList = new List<CurvySplineSegment>();
    public List<TrafficCube> trafficCubeList = new List<TrafficCube>();

    public GameObject makeCarPoint;
    public Transform carPointTargetParent;

    public CurvySpline[] roads;
    public GameObject[] car;

    public CurvySpline way;

    public List<NpcCarAI> carList;
    public List<GameObject> nousecar;

    /// <summary>
    /// Spawn markers in creation order; each marker's name is its index here, and that index is the
    /// id taken by CreatCriminal and CreatPoliceCar.
    /// </summary>
    public List<CarMakerPoint> makeList;

    /// <summary>
    /// Radius within which a RoadData position counts as lying at a spline's end point.
    /// </summary>
    public float maxOffsetBetweenRoadDataAndPoint=1;

    public int maxCars = 10;
    /// <summary>
    /// Probability that one CreatCars call places a car at all.
    /// </summary>
    public float chance = 0.3f;
    public float smallway=0.1f;
    public  float   carInitUpOffset=2;
    public float resetCarPosition=2;
    public float resetCarUpRotation=85;
    public bool refreshRoadInStart;
    public bool disableRoadAutoRefresh;
    public bool recalucationTrafficCube;
    /// <summary>
    /// Set in Start; TrafficCube reads smallway through it.
    /// </summary>
    public static TrafficTest single;
    // Use this for initialization
    void Start()
    {
        single = this;
        if (refreshRoadInStart)
        {
            RefreshImmediately();
        }

        if (disableRoadAutoRefresh)
        {
            DisableAutoRefresh();
        }

        if (recalucationTrafficCube)
        {
            CaculatorTrafficCube();
        }
        // Init is delayed 0.1 s, so makeList and pointList stay empty until then.
        Invoke("Init", 0.1f);
    }
    void Init()
    {
        for (int i = 0; i < roads.Length; i++)
        {
            for (int u = 0; u < roads[i].ControlPoints.Count; u++)
            {
                pointList.Add(roads[i].ControlPoints[u]);
            }


        }
        MakeCreatCarPoint();
        
        // The mission is initialised only after the spawn markers exist.
        GameRunCtrl.GetSingle().mission.Init();
    }
    void RefreshImmediately()
    {
        for (int i = 0; i < roads.Length; i++)
        {
            roads[i].RefreshImmediately(true, true, false);
        }
    }
    void DisableAutoRefresh()
    {
        for (int i = 0; i < roads.Length; i++)
        {
            roads[i].AutoRefresh = false;
            roads[i].AutoRefreshLength = false;
            roads[i].AutoRefreshOrientation = false;
        }
    }
    /// <summary>
    /// Deactivated cars go into the pool that CreatCars reuses once carList reaches maxCars.
    /// </summary>
    public void SetNoActive(GameObject setcar)
    {
        nousecar.Add(setcar);
        setcar.SetActive(false);
    }

    /// <summary>
    /// Spawns the given prefab at marker id, gives its SmartAICar2_3 the marker's spline and sets
    /// its waypoint to the marker's target control point, then marks the marker with iscanmake
    /// false.
    /// </summary>
    public CriminalCar CreatCriminal(int id,GameObject criminalCar)
    {

        GameObject temp;
        temp = (GameObject)Instantiate(criminalCar, makeList[id].transform.position, Quaternion.identity);
     
        
  
        temp.GetComponent<SmartAICar2_3>().RefrashRoad(makeList[id].target.Spline);
   
        temp.transform.position = makeList[id].transform.position;
        temp.transform.forward = makeList[id].forwd;
        temp.GetComponent<SmartAICar2_3>().currentWaypoint = makeList[id].target.ControlPointIndex;
       
     
        makeList[id].iscanmake = false;
    

        return temp.GetComponent<CriminalCar>();


    }
    /// <summary>
    /// Places the existing police car at marker id instead of creating one, lifted by
    /// carInitUpOffset, and marks the marker with iscanmake false.
    /// </summary>
    public void CreatPoliceCar(int id)
    {
    
       
        makeList[id].iscanmake = false;
        GameRunCtrl.GetSingle().policeCar.transform.position = makeList[id].transform.position + Vector3.up * carInitUpOffset;
        GameRunCtrl.GetSingle().policeCar.transform.forward = makeList[id].forwd;


    }
    /// <summary>
    /// Below maxCars it creates a new random car and adds it to carList; at maxCars it takes the
    /// first pooled car instead, or does nothing if the pool is empty.
    /// </summary>
    public void CreatCars(Vector3 forward,Vector3 point,CurvySplineSegment target)
    {
        if (Random.Range(0f, 1f) > chance)
        {
            return;
        }
        // carList grows by one only through the branch below, so once equal to maxCars every later
        // call reuses pooled cars.
        if (carList.Count == maxCars)
        {
            if (nousecar.Count == 0)
            {
                return;
            }

            if(!target)
            {
                return;
            }
            GameObject newCar = nousecar[0];
            nousecar.RemoveAt(0);
            newCar.SetActive(true);
            newCar.GetComponent<NpcCarAI>().trafficWay = target.Spline;
            newCar.GetComponent<NpcCarAI>().nowTarget=target.transform;
            newCar.transform.forward = forward;
            newCar.transform.position = point;
            newCar.GetComponent<NpcCarAI>().Init();
            // Only recycled cars get Init and ResetCar here; new cars are left to their own
            // start-up.
            newCar.GetComponent<NpcCarAI>().ResetCar();
            return;
        }
        GameObject temp;
        // When target is null this line fails, because the null check only runs in the pooled
        // branch.
        temp = (GameObject)Instantiate(car[Random.Range(0, car.Length)], target.transform.position, Quaternion.identity);
        temp.GetComponent<NpcCarAI>().trafficWay = target.Spline;
        temp.GetComponent<NpcCarAI>().nowTarget = target.transform;
        carList.Add(temp.GetComponent<NpcCarAI>());
        temp.transform.forward = forward;
        temp.transform.position = point;

    }
    /// <summary>
    /// For every control point except the last, lays markers from it toward the next point every 30
    /// units, the first at the point itself; a 70-unit segment gets markers at 0, 30 and 60. Each
    /// marker points along the segment and targets the next control point.
    /// </summary>
    void MakeCreatCarPoint()
    {


        for (int i = 0; i < roads.Length; i++)
        {
            for (int u = 0; u < roads[i].ControlPoints.Count; u++)
            {
                if (!roads[i].ControlPoints[u].IsLastControlPoint)
                {
                    Vector3 oldPoint, newPoint;
                    oldPoint = roads[i].ControlPoints[u].transform.position;
                    newPoint = roads[i].ControlPoints[u + 1].transform.position;
                    float distance = 0;

                    Vector3 forwd = (newPoint - oldPoint).normalized;
                    Vector3 tempPoint = oldPoint;
                    // The loop ends once the next step would reach or pass the end point, so no
                    // marker lands on the next control point.
                    while (Vector3.Distance(oldPoint, tempPoint) < Vector3.Distance(oldPoint, newPoint))
                    {
                        GameObject temp = (GameObject)Instantiate(makeCarPoint, tempPoint, Quaternion.identity);
                        distance += 30;
                        tempPoint = oldPoint+forwd  * distance;

                        temp.GetComponent<CarMakerPoint>().forwd = forwd;
                        temp.GetComponent<CarMakerPoint>().target = roads[i].ControlPoints[u + 1];
                        temp.transform.parent = carPointTargetParent;
                        makeList.Add(temp.GetComponent<CarMakerPoint>());
                        temp.name = string.Empty + (makeList.Count - 1);

                    }
                }
            }

          

        }

    }



    void FixedUpdate()
    {


    }
    /// <summary>
    /// Also available from the inspector's context menu; refreshes the splines first so their first
    /// and last visible control points are up to date.
    /// </summary>
    [ContextMenu("CaculatorTrafficCube")]
    public void CaculatorTrafficCube()
    {
        RefreshImmediately();
        for (int i = 0; i < roads.Length; i++)
        {


            SearchTrafficCube(roads[i]);








        }

      
    }
    /// <summary>
    /// Tests both ends of the spline against every cube, so one road can be linked at its start to
    /// one junction and at its end to another; each matching RoadData gets the road and is
    /// initialised.
    /// </summary>
    public void SearchTrafficCube(CurvySpline targetRoad)
    {
        Transform startPoint = null, endPoint = null;
        RoadData roadData;
        for (int i = 0; i < trafficCubeList.Count; i++)
        {

                 
                startPoint = targetRoad.FirstVisibleControlPoint.Transform;
                roadData = RoadDataCondition(trafficCubeList[i], startPoint);
                if (roadData != null)
                {
                    roadData.road = targetRoad;
                    roadData.Init();
                      
                }
                   endPoint = targetRoad.LastVisibleControlPoint.Transform;
                   roadData = RoadDataCondition(trafficCubeList[i], endPoint);
                   if (roadData != null)
                   {
                       roadData.road = targetRoad;
                        roadData.Init();
                       
                   }

        }

    }
    /// <summary>
    /// Checks up, down, left and right in that order and stops at the first list with a match, so a
    /// point near entries in two lists is linked only to the first.
    /// </summary>
    RoadData RoadDataCondition(TrafficCube targetCube, Transform currentTransform)
    {
        RoadData returnRoadData = null;
        if(returnRoadData==null)
        {
            returnRoadData = RoadDataCondition(targetCube.up, currentTransform); 
        }

        if (returnRoadData == null)
        {
            returnRoadData = RoadDataCondition(targetCube.down, currentTransform); 
        }
        if (returnRoadData == null)
        {
            returnRoadData = RoadDataCondition(targetCube.left, currentTransform); 
        }
        if (returnRoadData == null)
        {
            returnRoadData = RoadDataCondition(targetCube.right, currentTransform); 
        }

        return returnRoadData; 

    }
    /// <summary>
    /// Keeps the last entry within range rather than the nearest; with entries 0.4 and 0.8 away and
    /// a limit of 1, the later entry in the list wins. Returns null for an empty list or no match.
    /// </summary>
    RoadData RoadDataCondition(List<RoadData> roadDataList, Transform currentTransform)
    {
        float distance = 0;

        RoadData returnData=null;
        for(int i=0;i<roadDataList.Count;i++)
        {
            distance = Vector3.Distance(roadDataList[i].transform.position, currentTransform.position);
            if (distance < maxOffsetBetweenRoadDataAndPoint)
            {
                returnData = roadDataList[i];
            }

        }
        return returnData;

    }
}
