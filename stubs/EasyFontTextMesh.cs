// Stand-in for the EasyFont text mesh plug-in (outside code that can't be had here): a text with its top and bottom colours and size.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour {
	public string Text { get; set; } = "";
	public Color FontColorTop { get; set; } = Color.white;
	public Color FontColorBottom { get; set; } = Color.white;
	public float Size { get; set; } = 16;
}
