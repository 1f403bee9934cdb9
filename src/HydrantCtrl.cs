/*
 * Knocks a hydrant loose on its first collision while kinematic: the body is released and thrown
 * upward spinning, its particle effect is detached and played, and both are destroyed 10 seconds
 * later.
 */
using UnityEngine;

/// <summary>
/// 消防栓滴水漏水的控制
/// </summary>
public class HydrantCtrl : MonoBehaviour 
{
	public ParticleSystem par;
	
	void Start () 
	{
	
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if (rigidbody.isKinematic == true)
		{
			rigidbody.isKinematic = false;
			rigidbody.velocity = new Vector3(0, 15, 0);
			rigidbody.angularVelocity = new Vector3(50, 50, 50);
			par.transform.parent = transform.parent;
			par.Play();
			Invoke("DestroyBody", 10);
		}
	}
	
	private void DestroyBody()
	{
		Destroy(par.gameObject);
		Destroy(gameObject);
	}
}
