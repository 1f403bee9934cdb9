/*
 * Keeps a flat shadow under its parent. Each frame it takes the parent's heading without pitch or
 * roll and sits at height oldy below the parent's x and z. Its alpha is 1 minus the parent's
 * height above zeroy, floored at 0.
 */
using UnityEngine;
using Holoville.HOTween;

public class Shadow : MonoBehaviour {
    public float  zeroy;
	public tk2dSprite  shadow;
	public float  oldy = -0.7752963f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {  
		transform.forward = transform.parent.forward;
		Vector3 changeAngle = transform.eulerAngles;
		changeAngle.x = 0;
		changeAngle.z = 0;
		transform.eulerAngles = changeAngle;
        
        changeAngle = transform.parent.position;
        float value = 1 - (changeAngle.y- zeroy);
        if (value < 0)
        {
            value = 0;
        }

        shadow.color = new Color(0, 0, 0, value);
        changeAngle.y = oldy;
        transform.position = changeAngle;
	}
}
