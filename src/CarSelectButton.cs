/*
 * One car in the selector: it reconciles its lock state with a PlayerPrefs key named after
 * carName, darkens locked models and lights, spins unlocked ones and restores them on UnLock.
 */
using UnityEngine;
using Holoville.HOTween;
public class CarSelectButton : MonoBehaviour 
{
	public string carName = "car";
	public string needRealMoneyKey;
	public GameObject carModel;
	public Renderer carModelRender;
	public LensFlare[] carlights;
	public bool islock = false;
	public int needMoney = 1000;
	public float needRealMoney = 1.99f;
	public float speed = 0.1f;
	public float deFense = 0.4f;
	public float hp = 0.5f;
	public Vector3 initRotation = Vector3.zero;
	public float carRotationSpeed = 5;
	// Use this for initialization
	void Start () 
	{
		// A stored 0 or missing key defers to the inspector's islock, saving 1 for cars set
		// unlocked; any other stored value unlocks.
		if (PlayerPrefs.GetInt (carName, 0) == 0) {
			if(!islock)
			{
				PlayerPrefs.SetInt(carName, 1);
				islock = false;
			}
			else{
				PlayerPrefs.SetInt (carName, 0);
			}
		} else {
			islock = false;
		}

		if(carModelRender == null)
		{
			carModelRender = carModel.renderer;
		}

		if (islock) {
			for(int i = 0; i < carlights.Length; i++)
			{
				carlights[i].brightness = 0.0f;
			}
			carModelRender.material.SetColor("_Color", Color.black);
			carModelRender.material.SetFloat("_white",0.5f);
		} 
	}
	
	public void UnLock()
	{
		islock = false;
		PlayerPrefs.SetInt (carName, 1);
		carModelRender.material.SetColor("_Color", Color.white);
		carModelRender.material.SetFloat("_white",0);
		for(int i = 0; i < carlights.Length; i++)
		{
			// Each light fades up to 0.3 brightness over half a second.
			HOTween.To(carlights[i], 0.5f, new TweenParms().Prop("brightness", 0.3f));
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!islock) {
			carModel.transform.Rotate(0,0,carRotationSpeed* Time.deltaTime);
		} 
	}
	
	/// <summary>
	/// Called by CarSelect when it shows this car, so each car starts from initRotation.
	/// </summary>
	public void ResetRotation()
	{
		carModel.transform.localEulerAngles = initRotation;
	}
}
