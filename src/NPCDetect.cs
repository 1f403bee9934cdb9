/*
 * Counts the NPC-layer colliders inside this trigger, adding one on entry and removing one on
 * exit; a nonzero count means at least one is present.
 */
using UnityEngine;

public class NPCDetect : MonoBehaviour {
	public int hasNpc;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(LayerMask.LayerToName(other.gameObject.layer) == "NPC")
		{
			hasNpc ++;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(LayerMask.LayerToName(other.gameObject.layer) == "NPC")
		{
			hasNpc --;
		}
	}
}
