using UnityEngine;

/// <summary>
/// A criminal's car. Ramming it takes the impact speed from its HP; at 0 it is caught, and once
/// every criminal of the mission is caught the game is won.
/// </summary>
public class CriminalCar : MonoBehaviour {

	public float hp;
	public bool isCaught = false;

	void Start () {
		GameRunCtrl.GetSingle().ui.minimap.AddOtherPlayer(transform);
	}

	public void ReSetHp(float hp){
		this.hp = hp;
	}

	public void HitWithPoliceCar(Collision collision){
		if(isCaught)
			return;

		hp -= collision.relativeVelocity.magnitude;

		if(hp <= 0){
			hp = 0;
			Caught();
		}
	}

	void Caught(){
		isCaught = true;

		GetComponent<SmartAICar2_3>().enabled = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.isKinematic = true;

		GameRunCtrl.GetSingle().ui.minimap.RemovePlay(transform);

		MissionData[] missionList = GameRunCtrl.GetSingle().mission.missionList;
		for(int i = 0; i < missionList.Length; i++){
			if(missionList[i].car == null || !missionList[i].car.isCaught)
				return;
		}

		GameRunCtrl.GetSingle().GameWin();
	}
}
