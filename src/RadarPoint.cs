using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween;

[System.Serializable]
public class RadarPoint
{
	public Transform  target;
	public Transform  radarPoint;
	public tk2dSprite  raderPointSprite;
	private Vector3 savePostion;

	public string  nomralSpriteName = "mapplayer";
	public string  ousideSpriteName = "mapplayerpoint";

	void Start() {
	
	}
	
	public void UpdateMapPosition(Transform mapParent,Transform mapCenter,float mapscale, float maprange = 1)
	{
		savePostion = target.position - mapCenter.position;
		savePostion.x = savePostion.x / mapscale;
		savePostion.y = savePostion.z / mapscale;

		savePostion.z = -0.1f;
		radarPoint.localPosition = savePostion;
		radarPoint.localEulerAngles = new Vector3(0,0,-target.rotation.eulerAngles.y);

		// Dots farther than maprange from the map centre are pinned to the rim in that direction
		// and switched to the edge sprite.
		if(Vector2.Distance(mapParent.position,radarPoint.position) > maprange)
		{
			savePostion = radarPoint.position - mapParent.position;
			savePostion.z = 0;
			savePostion = savePostion.normalized * maprange;
			savePostion = mapParent.position + savePostion;
			radarPoint.position = savePostion;	

			savePostion = radarPoint.localPosition;
			// The pinned position is moved back to z -0.1 so the dot stays in front of the map.
			savePostion.z = -0.1f;
			radarPoint.localPosition = savePostion;

			raderPointSprite.SortingOrder = 1;
			raderPointSprite.SetSprite(ousideSpriteName);
		}
		else
		{
			raderPointSprite.SortingOrder = 0;
			raderPointSprite.SetSprite(nomralSpriteName);
		}
	}
}
