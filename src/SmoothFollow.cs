using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Camera rig that trails a target; cameraType 0 follows behind, 1 also turns the child camera
/// toward target2, 2 orbits the target after game over.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
	public BlurEffect cameraBlur;

	public Transform target;
	public Transform target2;
	public int cameraType;
	public Transform scamera;
	public float rotateAngle;

	public Transform targetCamera;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public Texture image;
	public float nowalpha;
	Quaternion saveangle;
	Quaternion saveangle2;
	float cameraRotateSpeed;
	Transform savetarget;

	public SmoothFollowConfigure smallFollow;
	public SmoothFollowConfigure largeFollow;
	public SmoothFollowConfigure currentFigure;

	void Start ()
	{
		// nowalpha is cleared after 0.3 s, so the full-screen overlay in OnGUI stays up until
		// then.
		Invoke ("SetNoBlack", 0.3f);
	}
	
	void SetNoBlack ()
	{

		nowalpha = 0;
	}
	
	public void SetBlur ()
	{
		cameraBlur.enabled = true;
	}
	
	public void SetNoBlur ()
	{
		cameraBlur.enabled = false;
	}

	public void FollowWithLarge (Transform ntarget)
	{
		FollowWithConfigure (ntarget, largeFollow);
	}
	/// <summary>
	/// Applies every field of the configure, including the sphere collider radius; currentFigure
	/// must be set before FixedUpdate runs in mode 0, which reads its fields.
	/// </summary>
	public void FollowWithConfigure (Transform ntarget, SmoothFollowConfigure configure)
	{
		target = ntarget;
		GetComponent <SphereCollider> ().radius = configure.radius;
		distance = configure.distance;
		height = configure.height;
		heightDamping = configure.heightDamping;
		rotationDamping = configure.rotationDamping;
		currentFigure = configure;
	}
	public void FollowWithSmall (Transform ntarget)
	{
		FollowWithConfigure (ntarget, smallFollow);
	}
	
	
	/// <summary>
	/// Narrows the field of view to 35 and looks at other for usetime seconds; FollowOver then
	/// restores 68 and mode 0.
	/// </summary>
	public void FollowOther (Transform other, float usetime = 2, float speed = 2)
	{
		cameraType = 1;
		cameraRotateSpeed = speed;
		target2 = other;
		HOTween.To (scamera.camera, 0.5f, new TweenParms ().Prop ("fieldOfView", 35));
		Invoke ("FollowOver", usetime);
	}
	
	public void GameOverFollow (Transform other)
	{
		savetarget = other;
		// Fades the overlay to 1 and back to 0 over two yoyo loops, so the screen flashes while
		// the target switches.
		HOTween.To (this, 0.5f, new TweenParms ().Prop ("nowalpha", 1).Loops (2, LoopType.YoyoInverse));
		// Switches at 0.3 s, while the overlay is near full opacity, to hide the jump to the large
		// configuration.
		Invoke ("ChangeToGameOver", 0.3f);
	}
	
	void ChangeToGameOver ()
	{
		FollowWithLarge(savetarget);
		cameraType = 2;
		// A high damping makes the orbit angle track rotateAngle almost at once instead of
		// lagging.
		rotationDamping = 40.0f;
	}
	
	void FollowOver ()
	{
		HOTween.To (scamera.camera, 0.5f, new TweenParms ().Prop ("fieldOfView", 68));
		cameraType = 0;
	}
	public void OnGUI ()
	{
		// Exact zero skips drawing; any tweened value above zero draws the overlay.
		if (nowalpha == 0) {
			return;
		}
		// Depth 0 with the alpha colour; the previous GUI colour is restored so later GUI calls
		// are not tinted.
		GUI.depth = 0;
		Color savecolor = GUI.color;
		GUI.color = new Color (1, 1, 1, nowalpha);
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), image);
		GUI.color = savecolor;
	}
	void FixedUpdate ()
	{
      

        
		if (cameraType == 0) {
			// Early out if we don't have a target
			
			if (!target) {
				return;
			}
			
			// Calculate the current rotation angles
			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;
				
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;
			
			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
			
			// Damp the height
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			
			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
			
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			transform.position = target.position;
			// Places the rig distance units behind the target along its damped yaw; height is set
			// separately below.
			transform.position -= currentRotation * Vector3.forward * distance;
			
			
			Vector3 pos = transform.position;
			pos.y = currentHeight;
			transform.position = pos;
			transform.LookAt (target);
			// Eases the child camera back to no local rotation, undoing any turn left over from
			// mode 1.
			scamera.localRotation = Quaternion.Lerp (scamera.localRotation,Quaternion.identity, cameraRotateSpeed * Time.deltaTime);
			
			if (currentFigure.dectCameraView) {
				RaycastHit hit;		
				
				// When geometry blocks the line from target to rig, the camera moves toward the
				// hit point in rig space so it stays in front of the obstacle; trigger colliders
				// are ignored.
				if (Physics.Linecast (target.position, transform.position, out hit, currentFigure.dectLayer) && !hit.collider.isTrigger) {
					
					targetCamera.localPosition = Vector3.Lerp (targetCamera.localPosition, transform.InverseTransformPoint(hit.point),  currentFigure.cameraLerpSpeed * Time.fixedDeltaTime);
					
				} else {
					// With nothing in the way, the camera eases back to the rig origin.
					targetCamera.localPosition = Vector3.Lerp (targetCamera.localPosition, Vector3.zero,  currentFigure.cameraLerpSpeed * Time.fixedDeltaTime);
					
					
					
				}
				
				
			} else {
				targetCamera.localPosition = Vector3.Lerp (targetCamera.localPosition, Vector3.zero,  currentFigure.cameraLerpSpeed * Time.fixedDeltaTime);
			}
			
		}
		
		
		if (cameraType == 1) {
			// Early out if we don't have a target
			
			if (!target) {
				return;
			}
			
			// Calculate the current rotation angles
			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;
				
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;
			
			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
			
			// Damp the height
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			
			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
			
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			transform.position = target.position;
			transform.position -= currentRotation * Vector3.forward * distance;
			
			
			Vector3 pos = transform.position;
			pos.y = currentHeight;
			transform.position = pos;
			transform.LookAt (target);
	
			
			// Takes the look-at rotation toward target2 and then restores the old rotation, so
			// only the Lerp below actually turns the camera.
			saveangle = scamera.rotation;
			
			scamera.LookAt (target2);
			
			saveangle2 = scamera.rotation;
			
			scamera.rotation = saveangle;
			scamera.rotation = Quaternion.Lerp (scamera.rotation, saveangle2, cameraRotateSpeed * Time.deltaTime);
			
		}
		if (cameraType == 2) {
			// Early out if we don't have a target
			
			
			
			
			if (!target) {
				
				return;
			}
			
			
			
			// Calculate the current rotation angles
			rotateAngle = rotateAngle + Time.deltaTime * 20.0f;
			float wantedHeight = target.position.y + height;
				
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;
			
			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, rotateAngle, rotationDamping * Time.deltaTime);
			
			// Damp the height
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			
			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
			
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			transform.position = target.position;
			transform.position -= currentRotation * Vector3.forward * distance;			
			
			Vector3 pos = transform.position;
			pos.y = currentHeight;
			
			transform.position = pos;
			
			transform.LookAt (target);
			
			
			scamera.localRotation = Quaternion.Lerp (scamera.localRotation, Quaternion.identity, cameraRotateSpeed * Time.deltaTime);
		}
	}
}
