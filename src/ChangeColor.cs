using UnityEngine;

/// <summary>
/// The car body's paint: a short white flash on a hit, and darker the more it is hurt.
/// </summary>
public class ChangeColor : MonoBehaviour {

	public Renderer body;
	public float flashTime = 0.1f;

	void Awake () {
		if(body == null)
			body = renderer;
	}

	public void HitEffect(){
		body.material.SetFloat("_white", 1);
		CancelInvoke("ReSetEffect");
		Invoke("ReSetEffect", flashTime);
	}

	/// <summary>
	/// hurt runs 0 (white, unhurt) to 1 (black).
	/// </summary>
	public void SetHurt(float hurt){
		body.material.SetColor("_Color", new Color(1 - hurt, 1 - hurt, 1 - hurt, 1));
	}

	public void ReSetEffect(){
		body.material.SetFloat("_white", 0);
	}
}
