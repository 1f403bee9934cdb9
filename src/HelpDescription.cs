/*
 * Typed-text reveal: LoadDescription starts a looping cursor blink and keyboard sound, Update
 * advances processPercent and slides maskers and cursor, and once it reaches 1 Finish stops the
 * sound and tween and destroys the object. The static showTime lets later visits skip straight to
 * Finish when onlyOneTimeInCover is set.
 */
using UnityEngine;
using Holoville.HOTween;
public class HelpDescription : MonoBehaviour {
	
	public Transform cursor;
	
	public tk2dSprite cursorSprite;

	public Color initColor;
	public Color showColor;
	public float tweenShowTime = 0.5f;

	public AudioSource keyboardSoundEffect;

	public Transform[] maskers;
	
	public Vector2[] maskerLocalPositionLimit;
	
	public float processPercent = 0;	
	
	public float normalLoadingTime = 1;
	
	public bool completeFlag = false;
	
	public float delayDestroyTime = 0;

	public bool onlyOneTimeInCover = true;
	
	public static int showTime = 0;

	public void LoadDescription()
	{
		showTime++;
		
		transform.localScale = Vector3.one;
			
		processPercent = 0;
		
		completeFlag = false;

		cursorSprite.color = initColor;

		HOTween.To (cursorSprite, tweenShowTime, new TweenParms()
		            .Prop("color",showColor)
		            .UpdateType(UpdateType.Update)
		            .Loops(-1, LoopType.Yoyo));

		
		keyboardSoundEffect.mute = !Main.Sington ().isSoundOn;
		keyboardSoundEffect.volume = 1;
		keyboardSoundEffect.loop = true;
		keyboardSoundEffect.Play();
	}

	void Start () 
	{
		if (onlyOneTimeInCover && showTime > 0) {
			Skip ();	
		}
		else{
			LoadDescription();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (completeFlag) {
			Finish();
		} else {
			// Progress covers 0 to 1 in normalLoadingTime seconds; the frame that reaches 1 still
			// draws the full state before Finish runs next frame.
			processPercent+=(1 / normalLoadingTime)*Time.deltaTime;
			if(processPercent >= 1)
			{
				OperationComplete();
			}
			FreshPosition(processPercent);
		}
	}
	
	private void OperationComplete()
	{
		processPercent = 1;
		if (completeFlag) {
						return;
				} else {
						completeFlag = true;
				}
	}
	
	
	/// <summary>
	/// Spends total travel across maskers in order: limits (0,2) and (0,3) give 5, so 0.6 yields 3,
	/// filling the first masker to 2 and moving the second to x 1 with the cursor.
	/// </summary>
	private void FreshPosition(float percentValue)
	{
		float tempLength = 0;
		float tempValue = 0;
		for(int j = 0; j < maskerLocalPositionLimit.Length; j++)
		{
			tempLength += maskerLocalPositionLimit[j].y-maskerLocalPositionLimit[j].x;
		}
		tempValue = tempLength * percentValue; 
		
		for(int i = 0; i < maskerLocalPositionLimit.Length; i++)
		{
			
			// Strict comparison keeps an exactly used-up segment in the else branch, so the cursor
			// ends at the last masker's end.
			if(tempValue > maskerLocalPositionLimit[i].y-maskerLocalPositionLimit[i].x)
			{
				Vector3 tempLocalPosition = maskers[i].localPosition;
				tempLocalPosition.x = maskerLocalPositionLimit[i].y;
				maskers[i].localPosition = tempLocalPosition;
				tempValue -= maskerLocalPositionLimit[i].y-maskerLocalPositionLimit[i].x;
			}
			else
			{
				Vector3 tempLocalPosition = maskers[i].localPosition;
				tempLocalPosition.x = maskerLocalPositionLimit[i].x + tempValue;
				maskers[i].localPosition = tempLocalPosition;
				cursor.localPosition = tempLocalPosition;
				break;
			}
		}
	}

	
	public void Finish()
	{
        this.enabled = false;
		keyboardSoundEffect.volume = 0;
		HOTween.Kill (cursorSprite);
		Destroy (gameObject, delayDestroyTime);
	}
	
	public void Skip()
	{
		delayDestroyTime = 0;
		completeFlag = true;
		Finish ();
	}
}
