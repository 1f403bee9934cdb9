/*
 * Places one target's marker on the minimap, using the same world-to-map conversion as MiniMap and
 * rotating it to the target's heading. If the marker lands farther than maprange from the map
 * parent in world XY, it is moved onto the edge of that circle, drawn above the others and given
 * the outside sprite. Inside the range it uses the normal sprite at sorting order 0.
 */
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween;

[System.Serializable]
public class RadarPoint
{
	public Transform  target;
	public Transform  radarPoint;
	public tk2dSprite  raderPointSprite;
	private Vector3 savePosition;

	public string  nomralSpriteName = "mapplayer";
	public string  ousideSpriteName = "mapplayerpoint";

	void Start() {
	
	}
	
	public void UpdateMapPosition(Transform mapParent,Transform mapCenter,float mapscale, float maprange = 1)
	{
		savePosition = target.position - mapCenter.position;
		savePosition.x = savePosition.x / mapscale;
		savePosition.y = savePosition.z / mapscale;

		savePosition.z = -0.1f;
		radarPoint.localPosition = savePosition;
		radarPoint.localEulerAngles = new Vector3(0,0,-target.rotation.eulerAngles.y);

		if(Vector2.Distance(mapParent.position,radarPoint.position) > maprange)
		{
			savePosition = radarPoint.position - mapParent.position;
			savePosition.z = 0;
			savePosition = savePosition.normalized * maprange;
			savePosition = mapParent.position + savePosition;
			radarPoint.position = savePosition;	

			savePosition = radarPoint.localPosition;
			// Local z is set again so the clamped marker stays in front of the map.
			savePosition.z = -0.1f;
			radarPoint.localPosition = savePosition;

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
