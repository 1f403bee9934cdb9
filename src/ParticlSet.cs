/*
 * Applies the configured sorting order to this object's renderer once, at start.
 */
using UnityEngine;

public class ParticlSet : MonoBehaviour {
	public int  sortingOrder;
	
	void Start()
	{
		renderer.sortingOrder = sortingOrder;
	}

}
