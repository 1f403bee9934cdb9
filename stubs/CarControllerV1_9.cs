// Stand-in for the car physics controller of the player's car (outside code that can't be had here): turns by targetStreet and drives along its forward by motorInput, through its Rigidbody.
using UnityEngine;

public class CarControllerV1_9 : MonoBehaviour {
	public float motorInput;
	public float steerInput;
	public float targetStreet;
	public bool mobileController;
	public bool useAccelerometerForSteer;
	public float topSpeed = 25;
	public float acceleration = 10;
	public float turnSpeed = 60;

	void FixedUpdate () {
		Rigidbody body = rigidbody;
		if (body == null) {
			return;
		}
		float dt = Time.deltaTime;
		float speed = Vector3.Dot(body.velocity, transform.forward);
		if (Mathf.Abs(speed) > 0.01f) {
			float turn = targetStreet * turnSpeed * dt;
			transform.Rotate(0, speed > 0 ? turn : -turn, 0);
		}
		bool boosted = Mathf.Abs(speed) > topSpeed;
		if (motorInput != 0) {
			float target = motorInput * topSpeed;
			if (!(boosted && Mathf.Sign(speed) == Mathf.Sign(target))) {
				speed = Mathf.MoveTowards(speed, target, acceleration * dt);
			}
		} else if (!boosted) {
			speed = Mathf.MoveTowards(speed, 0, acceleration * dt);
		}
		body.velocity = transform.forward * speed;
	}
}
