/*
 * Keeps a physics body asleep until it is hit, then removes the object ten seconds after the first
 * collision with another rigidbody.
 */
using UnityEngine;

public class ItemBody : MonoBehaviour {
	public bool  ishit;
	// Use this for initialization
	void Start () {
		rigidbody.Sleep();
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.rigidbody != null && ishit == false)
		{
			ishit = true;
			Invoke("DestroyBody",10f);
		}
		// Any collision, even one without a rigidbody, makes a kinematic body dynamic.
		if(rigidbody.isKinematic == true)
		{
			rigidbody.isKinematic = false;
		}
	}

	void DestroyBody()
	{
		Destroy(gameObject);
	}

}
