using UnityEngine;

public class PlayerPrefManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    [ContextMenu("ClearPlayerPref")]
    public void ClearPlayerPref()
    {
        ClearAllPlayerPref();
    }

    /// <summary>
    /// Wipes every saved key: unlocks, stars, wins, item counts and control choice.
    /// </summary>
    public static void ClearAllPlayerPref() {
        PlayerPrefs.DeleteAll();
    }

}
