/*
 * Keeps one shared TimeManagerCtrl. Init returns it, and makes a new game object only when there
 * is none.
 */
using UnityEngine;

public class TimeManagerCtrl : MonoBehaviour {

	static TimeManagerCtrl timeManager;

	void Awake () {
		timeManager = this;
	}

	public static TimeManagerCtrl Init(){
		if(timeManager == null){
			timeManager = new GameObject("TimeManagerCtrl").AddComponent<TimeManagerCtrl>();
		}
		return timeManager;
	}
}
