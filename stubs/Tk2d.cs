// Stand-in for the 2D Toolkit (tk2d) sprite, text and UI library (outside code that can't be had here): sprites, texts and tappable UI items that keep their state.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public string spriteName { get; set; }
	public Color color { get; set; } = Color.white;
	public Vector3 scale { get; set; } = Vector3.one;
	public int SortingOrder { get; set; }

	public void SetSprite (string name) {
		spriteName = name;
	}
}

public class tk2dTiledSprite : MonoBehaviour {
	public Vector2 dimensions { get; set; }
}

public class tk2dTextMesh : MonoBehaviour {
	public string text { get; set; } = "";
	public Color color { get; set; } = Color.white;

	public void Commit () {
	}
}

public class tk2dUIItem : MonoBehaviour {
	public event System.Action OnClick;
	public event System.Action<tk2dUIItem> OnClickUIItem;
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";
	// The methods sent to sendMessageTarget when the item is pressed and when it is released (a hold button).
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";

	public void SimulateClick () {
		if (!enabled) {
			return;
		}
		if (OnClick != null) {
			OnClick();
		}
		if (OnClickUIItem != null) {
			OnClickUIItem(this);
		}
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName)) {
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName);
		}
	}
}

public class tk2dUIToggleButton : MonoBehaviour {
	public event System.Action<tk2dUIToggleButton> OnToggle;
	bool isOn;

	public bool IsOn {
		get { return isOn; }
		set {
			if (isOn != value) {
				isOn = value;
				if (OnToggle != null) {
					OnToggle(this);
				}
			}
		}
	}

	public void SimulateClick () {
		if (enabled) {
			IsOn = !IsOn;
		}
	}
}

public class tk2dUIScrollbar : MonoBehaviour {
	public float Value { get; set; }

	public void SetScrollPercentWithoutEvent (float percent) {
		Value = percent;
	}
}

public class tk2dUIScrollableArea : MonoBehaviour {
}
