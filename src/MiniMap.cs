/*
 * Keeps a minimap centred on the police car. Each frame it converts the car's world offset from a
 * scene object named MapCenter into map units and places the player marker there. It then shifts
 * the map the opposite way so the marker stays centred, and eases the map parent toward the car's
 * heading. Other targets are held as RadarPoint entries: AddOtherPlayer gives each a sprite
 * parented to the map, and Update moves all of them each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween;

public class MiniMap : MonoBehaviour {
	public float  mapscale =1f;
	public float  mapRange = 0.62f;
	
	public Transform  mapcenter;
	public Transform  policeCar;
	public Transform  player;
	public Transform  map;
	public Transform  mapParent;
	public GameObject  othersptite;
	public List<RadarPoint>  otherPlayers = new List<RadarPoint>();
	
	private bool  isCanUse;
	
	private Vector3 savePosition;
	private Vector3 makePosition;

	void Start() {
		GameObject centerObject = GameObject.Find("MapCenter");
		// Without a MapCenter object, isCanUse stays false and Update never does anything.
		mapcenter = centerObject != null ? centerObject.transform : null;
		if(mapcenter != null)
		{
			isCanUse = true;
		}
	}
	
	public void AddOtherPlayer(Transform otherTarget)
	{
		RadarPoint addPlayer = new RadarPoint();

		addPlayer.target = otherTarget;
		tk2dSprite  otherSprite = ((GameObject)GameObject.Instantiate(othersptite)).GetComponent<tk2dSprite>();
		addPlayer.raderPointSprite = otherSprite;
		addPlayer.radarPoint = otherSprite.transform;

		otherSprite.transform.parent = map;

		addPlayer.nomralSpriteName = "mapplayer";
		addPlayer.ousideSpriteName = "mapplayerpoint";

		otherSprite.transform.localScale = Vector3.one;

		otherPlayers.Add(addPlayer);
	}

	public void RemovePlay(Transform otherTarget)
	{
		for(int i = 0 ; i < otherPlayers.Count ; i++)
		{
			if(otherPlayers[i].target == otherTarget)
			{
				Destroy(otherPlayers[i].raderPointSprite.gameObject);
				// Only the first entry for the target is removed, together with its sprite object.
				otherPlayers.Remove(otherPlayers[i]);
				break;
			}
		}
	}
	
	void Update () {
		if(isCanUse)
		{
			savePosition = policeCar.position - mapcenter.position;
			savePosition.x = savePosition.x / mapscale;
			// World X and Z become map X and Y; with mapscale 2, an offset of (10, 0, 4) maps to
			// (5, 2).
			savePosition.y = savePosition.z / mapscale;
			
			makePosition = savePosition;
			makePosition.z = -0.1f;
			player.localPosition = makePosition;
			player.localEulerAngles = new Vector3(0,0,-policeCar.rotation.eulerAngles.y);
			// 移动小地图
			map.localPosition = new Vector3(-(player.localPosition.x),-(player.localPosition.y),map.localPosition.z);
			// Time.deltaTime as the blend factor closes part of the remaining angle each frame, so
			// the map trails the car's turn.
			mapParent.rotation = Quaternion.Lerp(mapParent.rotation,
			                                               Quaternion.Euler(0,0,policeCar.rotation.eulerAngles.y),
			                                               Time.deltaTime);

			for(int i = 0 ; i < otherPlayers.Count ; i++)
			{
				otherPlayers[i].UpdateMapPosition(mapParent,mapcenter,mapscale,mapRange);
			}
		}
	}
}
