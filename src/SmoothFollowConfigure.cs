/*
 * Groups follow distance, height, damping, lerp speed and detection settings as one value that can
 * be edited in the inspector; it has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class SmoothFollowConfigure
{
	public float  distance;
	public float  height;
	public float  heightDamping;
	public float  rotationDamping;
	public float  cameraLerpSpeed = 40;
	public float  radius;
	public bool  dectCameraView;
	public LayerMask  dectLayer;
}
