using UnityEngine;

/// <summary>
/// Root of the city. It is loaded once and kept across scene loads, so a replay doesn't load it
/// again; leaveGameLoading drops it on the way out of the game.
/// </summary>
public class CityBuildingScene : MonoBehaviour {

	private static CityBuildingScene _instance;

	public static CityBuildingScene GetInstance(){
		return CityBuildingScene._instance;
	}

	void Awake () {
		CityBuildingScene._instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public static void CheckCityBuilding(){
		// A destroyed city compares equal to null, so it is loaded again after leaving the game.
		if(CityBuildingScene._instance == null){
			Application.LoadLevelAdditive("CityBuilding");
		}
	}
}
