using UnityEngine;

/// <summary>
/// A row of dots standing in for a scrollbar: the dot nearest the scroll position is lit.
/// </summary>
public class DotScrollBar : MonoBehaviour {

	public tk2dSprite[] dots;
	public Color onColor = Color.white;
	public Color offColor = Color.gray;

	public void SetScrollPercentWithoutEvent(float percent){
		if(dots.Length == 0)
			return;

		int index = Mathf.Clamp(Mathf.RoundToInt(percent * (dots.Length - 1)), 0, dots.Length - 1);
		for(int i = 0; i < dots.Length; i++){
			dots[i].color = (i == index) ? onColor : offColor;
		}
	}
}
