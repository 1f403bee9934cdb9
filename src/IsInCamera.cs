/*
 * Flags whether the object rendered since the previous Update by comparing render-time stamps.
 */
using UnityEngine;

public class IsInCamera : MonoBehaviour 
{
	public bool isRendering = false;
	
	private float lastTime = 0;
	private float currentTime = 0;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
		isRendering = currentTime != lastTime;
		lastTime = currentTime;
	}
	
	void OnWillRenderObject() 
	{
		currentTime = Time.time;
	}
}
