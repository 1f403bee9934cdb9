// The shapes the scene builders repeat: blank objects stand in for art, and each field is set as Unity's inspector would.
static class Make {
	public static GameObject Obj (string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T> (string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component {
		return Obj(name, parent, x, y, z).AddComponent<T>();
	}

	public static EasyFontTextMesh Text (string name, Transform parent, string text = "") {
		EasyFontTextMesh mesh = Add<EasyFontTextMesh>(name, parent);
		mesh.Text = text;
		return mesh;
	}

	public static tk2dTextMesh TkText (string name, Transform parent, string text = "") {
		tk2dTextMesh mesh = Add<tk2dTextMesh>(name, parent);
		mesh.text = text;
		return mesh;
	}

	public static tk2dSprite Sprite (string name, Transform parent, string sprite) {
		tk2dSprite s = Add<tk2dSprite>(name, parent);
		s.SetSprite(sprite);
		return s;
	}

	// A button that sends method to target when tapped, as a tk2dUIItem set in the inspector does.
	public static tk2dUIItem Button (string name, Transform parent, GameObject target, string method) {
		tk2dUIItem item = Add<tk2dUIItem>(name, parent);
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method ?? "";
		return item;
	}

	public static Transform Hidden (Transform t) {
		t.localScale = Vector3.zero;
		return t;
	}

	// The scene's UITweenCtrl, each panel under the name of its object unless given as "name=object".
	public static UITweenCtrl Panels (params object[] panels) {
		UITweenCtrl ctrl = Add<UITweenCtrl>("UITweenCtrl");
		for (int i = 0; i < panels.Length; i++) {
			string name = panels[i] as string;
			Transform panel = (Transform)(name != null ? panels[++i] : panels[i]);
			ctrl.panels.Add(new TweenPanel { name = name ?? panel.name, panel = panel });
		}
		return ctrl;
	}

	// The coin counter of a menu scene, with its "+N" effect and its shop button.
	public static Coins Coins (Transform parent = null) {
		Coins coins = Add<Coins>("Coins", parent);
		coins.text = Text("CoinCount", coins.transform);
		coins.addtext = Text("CoinAdd", coins.transform);
		coins.addButton = Button("AddCoins", coins.transform, coins.gameObject, "OnShop").gameObject;
		return coins;
	}

	public static SphereCollider Sphere (GameObject go, float radius, bool trigger = false) {
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.isTrigger = trigger;
		return sphere;
	}

	public static Rigidbody Body (GameObject go, bool kinematic = false) {
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = kinematic;
		return body;
	}
}
