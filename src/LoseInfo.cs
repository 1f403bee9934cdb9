/*
 * Crash message panel: Show plays a sound, pops the panel open after a second and tweens its text
 * from "Y" to the full message.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
public class LoseInfo : MonoBehaviour
{
	public EasyFontTextMesh txt;
	void Start()
	{
		// Zero y scale hides it until Show.
		this.transform.localScale = new Vector3(1, 0, 1);
	}
	public void Show()
	{
		txt.Text = "Y";

		Main.Sington().Play2DSound("keyborad", 1, 1, 1.2f);
		this.transform.localScale = new Vector3(1, 0, 1);
		HOTween.To(this.transform, 0.05f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutExpo).Delay(1));
		HOTween.To(txt, 2f, new TweenParms().Prop("Text", "Your police car crashed!").Ease(EaseType.Linear)
		.Delay(1.3f));
	}
}
