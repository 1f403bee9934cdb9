/*
 * Runs the mission intro. Init spawns each listed criminal car and the police car through
 * TrafficTest. It then shows each criminal's info card while the camera follows that car, and Next
 * moves on every five seconds. When the list runs out, Next hands control to the player: it
 * enables police damage, follows the police car, hides the card, resets game time and restores the
 * UI that Init shrank to zero width. Skip jumps straight to that handover, and MissionData holds
 * one criminal's spawn settings and card text.
 */
using UnityEngine;

public class MissionCtrl : MonoBehaviour {
	public MissionData[] missionList;
	public int  bestTime = 100;
	public int  bestAccidant = 20;
	public float  bestHp = 0.7f;
	public int  policeCarPositionIndex = 10;
	public int  money = 1000;
	public int  maxCar = 10;
	public float  chance = 0.1f;
	public float  smallway = 0;
	// 当前的index
	private int index;

	// Use this for initialization
	void Start () {
	
	}

	public void Init()
	{
		for(int i = 0 ; i < missionList.Length ;i++)
		{
			// Each criminal is spawned at its position with its prefab, and its hp is reset from
			// the mission entry.
			missionList[i].car  = TrafficTest.single.CreatCriminal(missionList[i].positionID,missionList[i].addcar);
			missionList[i].car.ReSetHp(missionList[i].hp);
		}

		TrafficTest.single.maxCars = maxCar;
		TrafficTest.single.chance = chance;
		TrafficTest.single.smallway = smallway;

		TrafficTest.single.CreatPoliceCar(policeCarPositionIndex);
		GameRunCtrl.GetSingle().mainCamera.gameObject.SetActive(true);

		if(missionList.Length > 0)
		{
			GameRunCtrl.GetSingle().mainCamera.FollowWithLarge(missionList[index].car.transform);
			GameRunCtrl.GetSingle().ui.card.Show(missionList[index].ReturnInfo(),missionList[index].photoname);
			GameRunCtrl.GetSingle().ui.inUI.localScale = new Vector3(0,1,1);
			GameRunCtrl.GetSingle().ui.pause.localScale = new Vector3(0,1,1);
			// index moves past the car just shown, so the first Next call shows the second entry,
			// or hands over at once if there is only one.
			index ++;

			Invoke("Next",5);
		}

		if(missionList.Length > 1)
		{
			Main.Sington().Play2DSound("policetalk2",1,1,1,0);
		}
		else
		{
			Main.Sington().Play2DSound("policetalk1",1,1,1,0);
		}
	}

	void Next()
	{
		// Each call shows one more criminal and schedules itself again; reaching the list length
		// ends the chain.
		if(index != missionList.Length)
		{
			GameRunCtrl.GetSingle().mainCamera.FollowWithLarge(missionList[index].car.transform);
			GameRunCtrl.GetSingle().ui.card.Show(missionList[index].ReturnInfo(),missionList[index].photoname);
			index ++;
			
			Invoke("Next",5);
		}
		else
		{
			GameRunCtrl.GetSingle().policeCar.SetDamageFlag(true);
			GameRunCtrl.GetSingle().mainCamera.FollowWithSmall(GameRunCtrl.GetSingle().policeCar.transform);
			GameRunCtrl.GetSingle().ui.card.Hide();
			GameRunCtrl.GetSingle().gametime = 0;
			GameRunCtrl.GetSingle().ui.inUI.localScale = Vector3.one;
			GameRunCtrl.GetSingle().ui.pause.localScale = Vector3.one;
		}
	}

	public void Skip()
	{
		CancelInvoke("Next");
		// Setting index to the list length makes Next take the handover branch right away.
		index = missionList.Length;
		Next();

	}
}

[System.Serializable]
public class MissionData
{
	public int positionID = 0;
	public GameObject addcar; 
	public string  pname = "ALEX";
	public string  age = "40";
	public string  level = "10";
	public string  photoname = "p0";
	public string  gender = "male";
	public float  hp;

	public CriminalCar car; 

	public string ReturnInfo()
	{
		// Builds four labelled lines, with a blank line before DANGER.
		string info = "NAME:" + pname +
		                "\n" +         //换行
		              "GENDER:" + gender +
		                "\n" +
		              "AGE:" + age +
		                "\n\n" +
		              "DANGER:" + level;


		return info;
	}
}
