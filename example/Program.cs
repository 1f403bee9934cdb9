// Plays Unity's part: registers the scenes and prefabs built in code, loads "Cover", then runs the player's typed commands.
using System.Reflection;
using System.Text;

public static partial class Scenes {
	static bool registered;

	/// <summary>
	/// The flag makes repeat calls do nothing, so each layer, scene and prefab is registered once.
	/// </summary>
	public static void Register () {
		if (registered) {
			return;
		}
		registered = true;
		Host.Layer(8, "NPC");
		Host.Layer(9, "Police");
		Host.Layer(10, "Criminal");
		Host.Layer(11, "EyeCamLayer");
		RegisterMenus();
		RegisterGame();
	}
}

public static class Commands {
	// Runs one typed command; what it shows comes back as text (Debug.Log prints as it happens).
	public static string Run (string line) {
		// Runs of spaces collapse, so "  tap   Play " becomes ["tap", "Play"].
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return "";
		}
		string arg = words.Length > 1 ? words[1] : "";
		// The second word is looked up as an object name. When there is none, target is null.
		GameObject target = arg == "" ? null : GameObject.Find(arg);
		switch (words[0]) {
		case "send":
			if (target == null || words.Length < 3) {
				return "No object " + arg + "\n";
			}
			// A message is sent only if a shown button wires it to the target or a component on
			// the target offers it as a context-menu item.
			if (!Wired(target, words[2]) && !MenuItem(target, words[2])) {
				return "No shown button sends " + words[2] + " to " + arg + "\n";
			}
			target.SendMessage(words[2]);
			return "";
		case "tap":
			if (target == null) {
				return "No object " + arg + "\n";
			}
			if (!Shown(target.transform)) {
				return arg + " is hidden\n";
			}
			// A toggle button is tried before a plain UI item.
			if (target.GetComponent<tk2dUIToggleButton>() != null) {
				target.GetComponent<tk2dUIToggleButton>().SimulateClick();
			} else if (target.GetComponent<tk2dUIItem>() != null) {
				target.GetComponent<tk2dUIItem>().SimulateClick();
			} else {
				return "Nothing to tap on " + arg + "\n";
			}
			return "";
		case "key":
			// An unknown key name makes Enum.Parse throw. One frame runs after the press.
			Host.Press(Enum.Parse<KeyCode>(arg));
			Host.Frame();
			return "";
		case "touch":
			// This reads words[1] and words[2] directly, so fewer than three words throws
			// IndexOutOfRangeException.
			Host.Touch(float.Parse(words[1]), float.Parse(words[2]));
			return "";
		case "untouch":
			Host.Untouch();
			return "";
		case "tilt":
			Host.Tilt(float.Parse(arg));
			return "";
		case "wait":
			Host.Play(float.Parse(arg));
			return "";
		case "show":
			return Show();
		case "prefs":
			StringBuilder prefs = new StringBuilder();
			foreach (KeyValuePair<string, string> pref in Host.Prefs()) {
				prefs.AppendLine(pref.Key + ": " + pref.Value);
			}
			return prefs.ToString();
		}
		return "Unknown command " + words[0] + "\n";
	}

	static bool Shown (Component c) {
		Vector3 scale = c.transform.lossyScale;
		// Zero scale on any ancestor gives a zero lossyScale, so everything under a panel hidden
		// by Make.Hidden counts as not shown.
		return c.gameObject.activeInHierarchy && scale.x != 0 && scale.y != 0;
	}

	// A shown button of the scene that sends method to target when tapped, pressed or released, as tk2d's inspector wires it.
	static bool Wired (GameObject target, string method) {
		return Host.Objects().Select(go => go.GetComponent<tk2dUIItem>()).Any(item => item != null && item.sendMessageTarget == target && Shown(item)
			&& new[] { item.SendMessageOnClickMethodName, item.SendMessageOnDownMethodName, item.SendMessageOnUpMethodName }.Contains(method));
	}

	// An editor [ContextMenu] item of a component on target, as the editor's menu runs it.
	static bool MenuItem (GameObject target, string method) {
		// Searches every type in the assembly of Main for an instance method of that name marked
		// [ContextMenu], then requires the target to carry a component of that type.
		return typeof(Main).Assembly.GetTypes().Any(type => type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(m => m.Name == method && m.IsDefined(typeof(ContextMenu), false))
			&& target.GetComponent(type) != null);
	}

	static string Show () {
		// The first line is the scene name. Each shown text or sprite follows, with newlines
		// written as \n so each one stays on a single line. A sprite must also have a nonzero
		// scale of its own.
		StringBuilder text = new StringBuilder(Application.loadedLevelName + "\n");
		foreach (GameObject go in Host.Objects()) {
			EasyFontTextMesh easy = go.GetComponent<EasyFontTextMesh>();
			tk2dTextMesh mesh = go.GetComponent<tk2dTextMesh>();
			tk2dSprite sprite = go.GetComponent<tk2dSprite>();
			if (easy != null && Shown(easy)) {
				text.AppendLine(go.name + ": " + easy.Text.Replace("\n", "\\n"));
			}
			if (mesh != null && Shown(mesh)) {
				text.AppendLine(go.name + ": " + mesh.text.Replace("\n", "\\n"));
			}
			if (sprite != null && Shown(sprite) && sprite.scale.x != 0 && sprite.scale.y != 0) {
				text.AppendLine(go.name + ": " + sprite.spriteName + " " + sprite.color);
			}
		}
		return text.ToString();
	}
}

static class Program {
	/// <summary>
	/// Registration comes first, then the prefs file is set before Cover loads. Lines are read
	/// until the game quits or input ends.
	/// </summary>
	static void Main () {
		Scenes.Register();
		Host.PrefsFile("prefs.txt");
		Host.Load("Cover");
		Host.Frame();
		string line;
		while (!Host.HasQuit && (line = Console.ReadLine()) != null) {
			Console.Write(Commands.Run(line));
		}
	}
}
