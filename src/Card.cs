using UnityEngine;

/// <summary>
/// The suspect's card shown during the mission intro.
/// </summary>
public class Card : MonoBehaviour {

	public EasyFontTextMesh info;
	public tk2dSprite photo;

	public void Show(string info, string photoname){
		this.info.Text = info;
		photo.SetSprite(photoname);
		transform.localScale = Vector3.one;
	}

	public void Hide(){
		transform.localScale = Vector3.zero;
	}
}
