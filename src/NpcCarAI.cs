/*
 * Drives a traffic car from control point to control point along a CurvySpline, turning toward the
 * current target. When it passes the last point it takes a random road from that point's
 * TrafficCube. On screen it moves by physics and checks three forward rays for obstacles; off
 * screen it is kinematic and is moved directly on the ground plane. Collisions or height pause
 * driving through iscanuse and reBacktime, and ExpoCar sets the car burning and then replaces it
 * with a wreck.
 */
using UnityEngine;

public class NpcCarAI : MonoBehaviour {
	public LayerMask  raycastLayers;
	public int  motoDir;  // 前后
	public int  angleDir; // 左右
	public float  speed = 10;
	public float  oldSpeed = 10;

	public CurvySpline  trafficWay;
	public float  targetRange = 1;

	public Transform  nowTarget; 
	public int  nowTargetNumber;
	public int  tightRayDistance = 20;
	public float  distance;

	private Transform myTransform;

	public ChangeColor[] carEffectList;

	private Vector3 point = Vector3.zero;
	public float  scale = 1;

	public TrafficCube nowTrafficCube;

	public float  reBacktime = 1;

	public bool  iscanuse;

	public NPCDetect  detect;

	public int  skip= 10;
	public bool  hasCarInF = false;

	public IsInCamera  isInCamera;

	public GameObject  fireP;
	public GameObject  expoP;
	public GameObject  breakBody;

	public float keeptime = 0;
	// Use this for initialization

	void Start () {
		myTransform = transform;
		Invoke("Init",0.1f);
	}
	
	public void Init () {
		if(nowTarget == null)
		{
			nowTarget = trafficWay.ControlPoints[0].transform;
		}
		else
		{
			// A preset target keeps its own spline index, so driving resumes from that point and
			// not from point 0.
			nowTargetNumber = nowTarget.GetComponent<CurvySplineSegment>().ControlPointIndex;
		}
		iscanuse = true;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Spending more than five seconds in total at height 1 or above stops the car for good,
		// since reBacktime becomes 100000; keeptime is never reset.
		if(transform.position.y >= 1)
		{
			keeptime += Time.deltaTime;
			if(keeptime > 5)
			{
				iscanuse = false;
				reBacktime = 100000;
			}
		}
		// reBacktime counts down a driving pause and turns driving back on when it reaches zero.
		if(reBacktime > 0)
		{
			reBacktime -= Time.deltaTime;
			if(reBacktime <= 0)
			{
				iscanuse = true;
			}
		}
		if(!iscanuse)
		{
			return;
		}
		if(trafficWay.Segments.Count == 0) 
		{
			return;
		}
		
		point = myTransform.InverseTransformPoint(nowTarget.position);
		
		distance = Vector2.Distance(new Vector2(myTransform.position.x,myTransform.position.z),new Vector2(nowTarget.position.x,nowTarget.position.z));
		
		// A turn starts only when the target's sideways offset is more than distance times scale.
		// With scale 0.5, a target 10 units away must be more than 5 units to the side, about 30
		// degrees off the nose.
		if(point.x > distance * scale) 
		{	
			angleDir = 1;
		}
		else if(point.x < -distance * scale) 
		{
			angleDir = -1;
		}
		else
		{
			angleDir = 0;
		}
		speed = oldSpeed;
		
		if(distance <= targetRange)
		{
			nowTargetNumber ++;
			// Past the last control point the car picks at random one of the roads that the
			// TrafficCube on that final point allows; the assignment below then reads point 0 of
			// the new road.
			if(nowTargetNumber == trafficWay.ControlPoints.Count)
			{
				nowTrafficCube = nowTarget.GetComponent<CurvySplineSegment>().trafficCube;
				
				System.Collections.Generic.List<CurvySpline> roadList = nowTrafficCube.ReturnCanUseRoad(trafficWay);
				
				trafficWay = roadList[Random.Range(0,roadList.Count)];
				
				nowTarget = trafficWay.ControlPoints[0].transform;
				nowTargetNumber = 0;
			}
			
			nowTarget = trafficWay.ControlPoints[nowTargetNumber].transform;
		}

		// On screen the car moves by physics; off screen it moves kinematically.
		if(isInCamera.isRendering)
		{
			collider.enabled = true;
			rigidbody.isKinematic = false;
			hasCarInF = false;
			RaycastHit checkhit = new RaycastHit();

			bool block1 = false;
			bool block2 = false;
			bool block3 = false;

			if(Physics.Raycast(transform.TransformPoint(0,0.7f,1.8f), Quaternion.AngleAxis(0,myTransform.up) * myTransform.forward, out checkhit, tightRayDistance, raycastLayers))
			{
				block3 = true;
			}
			if(Physics.Raycast(myTransform.TransformPoint(0,0.7f,1.8f), Quaternion.AngleAxis(30, myTransform.up) * myTransform.forward, out checkhit, tightRayDistance, raycastLayers))
			{
				block2 = true;
			}
			if(Physics.Raycast(myTransform.TransformPoint(0,0.7f,1.8f), Quaternion.AngleAxis(-30, myTransform.up) * myTransform.forward, out checkhit, tightRayDistance, raycastLayers))
			{
				block1 = true;
			}
			// Rays go straight ahead and 30 degrees to each side; the car counts as blocked in
			// front, and stops, only when all three hit.
			if(block3 && block2 && block1)
			{
				hasCarInF = true;
			}

			else
			{
				// A hit on the -30 ray steers +1, a hit on the +30 ray steers -1, and hits on both
				// give 0.
				if(block1)
				{
					angleDir = 1;
				}
				if(block2)
				{
					angleDir = -1;
				}
				if(block1 && block2)
				{
					angleDir = 0;
				}
			}

			if(hasCarInF)
			{
				speed = 0;
			}

			if(motoDir != 0)
			{
				rigidbody.velocity = myTransform.forward * speed * motoDir;
			}
			if(angleDir != 0)
			{
				// The car turns at 70 degrees per second in both modes.
				myTransform.Rotate(0, angleDir * Time.deltaTime * 70,0);
			}

			// A steady force along the car's own down axis presses it onto the road.
			rigidbody.AddForce(-transform.up * 20);
		}
		else
		{
			rigidbody.isKinematic = true;
			if(motoDir != 0)
			{
				myTransform.Translate(0,0,speed * motoDir * Time.deltaTime);
			}
			if(angleDir != 0)
			{
				myTransform.Rotate(0, angleDir * Time.deltaTime * 70,0);
			}
			// Off screen the car is held at y = 0 and kept upright every step.
			myTransform.position = new Vector3(myTransform.position.x,0,myTransform.position.z);
			myTransform.eulerAngles = new Vector3(0,myTransform.eulerAngles.y,0);
		}
	}

	public void ResetCar()
	{
		myTransform.position = new Vector3(myTransform.position.x,0,myTransform.position.z);
		myTransform.eulerAngles = new Vector3(0,myTransform.eulerAngles.y,0);
		reBacktime = 0;
	}

	void OnCollisionEnter(Collision collision)
	{
		if(!iscanuse)
		{
			return;
		}
		// Collisions count only while driving, and only when the car is not kinematic. An NPC hit
		// pauses the car for 1 to 2 seconds, and a police hit pauses it for 10 and adds one to the
		// GameRunCtrl counter.
		if(LayerMask.LayerToName(collision.gameObject.layer) == "NPC")
		{
			if(rigidbody.isKinematic == false)
			{
				iscanuse = false;
				reBacktime = 1 + Random.Range(0f,1f);
			}
		}

		if(LayerMask.LayerToName(collision.gameObject.layer) == "Police")
		{
			if(rigidbody.isKinematic == false)
			{
				iscanuse = false;
				reBacktime = 10;
				GameRunCtrl.GetSingle().hircarTims ++;
			}
		}
		if(LayerMask.LayerToName(collision.gameObject.layer) == "Criminal")
		{
			if(rigidbody.isKinematic == false)
			{
				iscanuse = false;
				reBacktime = 10;
			}
			else
			{
				// When kinematic, hitting a criminal swaps the two cars' positions instead of
				// reacting physically.
				Vector3 change = collision.transform.position;
				collision.transform.position = transform.position;
				transform.position = change;
			}
		}
	}


	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.name == "CameraCtrl")
		{
			// Leaving the trigger named CameraCtrl passes the car to TrafficTest.SetNoActive.
			TrafficTest.single.SetNoActive(gameObject);
		}
	}

	public void ExpoCar()
	{
		// Nothing happens without a fire prefab. Otherwise the car stops, burns and explodes four
		// seconds later.
		if(fireP)
		{
			rigidbody.isKinematic = false;
			iscanuse = false;
			reBacktime = 100;
			GameObject effect = (GameObject)GameObject.Instantiate(fireP);
			effect.transform.parent = transform;
			effect.transform.localPosition = new Vector3(0,1.5f,0.7f);

			Invoke("StartExpo",4);
		}
	}

	void StartExpo()
	{
		GameObject effect = (GameObject)GameObject.Instantiate(expoP);
		effect.transform.position = new Vector3(transform.position.x,0.2f,transform.position.z);

		// The car is replaced by its broken body, launched upward at 5 units per second.
		GameObject breakbody = (GameObject)GameObject.Instantiate(breakBody,transform.position,transform.rotation);

		breakbody.rigidbody.velocity = new Vector3(0,5,0);
		GameObject.Destroy(gameObject);
	}
}
