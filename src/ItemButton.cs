/*
 * Drives an item button's cooldown overlay. UseItem fills the mask, tweens its height to zero over
 * cdTime and locks the button until CDOver fires. SetNumber shows the remaining count and locks
 * the button while the count is zero or less.
 */
using UnityEngine;
using Holoville.HOTween;

public class ItemButton : MonoBehaviour {
	public tk2dTiledSprite  mask;
	public EasyFontTextMesh  numbertext;
	public float  cdTime = 5f;
	private int numberCount;
	public bool  isCanUse = true;

	public Vector3 maskDimensionVector = Vector3.zero;

	void Awake()
	{
		// Stores the full mask size from the scene before Start collapses its height to zero.
		maskDimensionVector = mask.dimensions;
	}

	// Use this for initialization
	void Start () {
		mask.dimensions = new Vector2(maskDimensionVector.x,0);
		isCanUse = true;	
	}
	
	public void UseItem()
	{
		mask.dimensions = new Vector2(maskDimensionVector.x,maskDimensionVector.y);
		Invoke("CDOver",cdTime);
		
		isCanUse = false;
		HOTween.To(mask,cdTime,new TweenParms()
		           .Prop("dimensions", new Vector2(maskDimensionVector.x,0))
		           .Ease(EaseType.Linear));
	}
	
	void CDOver()
	{
		isCanUse = true;
		SetNumber(numberCount);
	}
	
	public void SetNumber(int number)
	{
		
		numbertext.Text = "x" + number;

		if(number <= 0)
		{
			isCanUse = false;
			HOTween.Kill(mask);
			mask.dimensions = maskDimensionVector;
		}
		// The button unlocks and the mask clears only when the count rises from zero, for example
		// from 0 to 3.
		if(number > 0 && numberCount == 0)
		{
			isCanUse = true;
			mask.dimensions = new Vector2(maskDimensionVector.x,0);
		}; 
		
		numberCount = number;
	}
}
