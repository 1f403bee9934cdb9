using UnityEngine;

/// <summary>
/// The way out of the game scene: drops the kept city, then changes scene.
/// </summary>
public class leaveGameLoading : MonoBehaviour {

	public static void LeaveGame(string scene){
		CityBuildingScene city = CityBuildingScene.GetInstance();
		if(city != null){
			Destroy(city.gameObject);
		}

		ChangeScene.StartChange(scene, 1);
	}
}
