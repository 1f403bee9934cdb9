/*
 * Spins the loader at 300 degrees per second about Z. After loadDelayTime seconds it runs
 * CityBuildingScene.CheckCityBuilding and loads loadScene, asynchronously when useAsync is set.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
	
	public Transform loader;
	
	public bool useAsync=true;
	
	public float loadDelayTime = 1;
    
    public string loadScene= "Demo3_Mobile2";

	// Use this for initialization
	void Start () {
		Invoke("Load",loadDelayTime);
	}

    void Update()
    {
        loader.Rotate(0, 0, -300 * Time.deltaTime);
    }

    void Load()
    {

        CityBuildingScene.CheckCityBuilding();

        if (useAsync)
        {
            Application.LoadLevelAsync(loadScene);
        }
        else
        {
            Application.LoadLevel(loadScene);
        }
    }
}
