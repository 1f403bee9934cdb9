// Stand-in for part of Unity 4's UnityEngine (outside code that can't be had here): small statics, enums and attributes.
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		internal static void UseFile(string path)
		{
			file = path;
			if (!File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				string key = Unescape(parts[0]);
				string text = Unescape(parts[2]);
				if (parts[1] == "i")
					values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				else
					values[key] = text;
			}
		}

		internal static void Reset()
		{
			values.Clear();
			file = null;
		}

		internal static IEnumerable<KeyValuePair<string, string>> All()
		{
			return values.Keys.OrderBy(k => k, StringComparer.Ordinal)
				.Select(k => new KeyValuePair<string, string>(k, Text(values[k])))
				.ToList();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void DeleteAll()
		{
			values.Clear();
			Write();
		}

		/// <summary>
		/// Each change is written to the file at once, while Unity keeps changes in memory until
		/// PlayerPrefs.Save is called or the game quits.
		/// </summary>
		static void Set(string key, object value)
		{
			values[key] = value;
			Write();
		}

		static string Text(object v)
		{
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		static void Write()
		{
			if (file == null)
				return;
			var sb = new StringBuilder();
			foreach (var pair in All())
			{
				object v = values[pair.Key];
				string type = v is int ? "i" : "s";
				sb.Append(Escape(pair.Key)).Append('\t').Append(type).Append('\t').Append(Escape(pair.Value)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length)
				{
					sb.Append(s[i]);
					continue;
				}
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		/// <summary>
		/// Errors go to standard output with only a text prefix, unlike Unity, which logs them as
		/// errors in its console.
		/// </summary>
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		static readonly Dictionary<int, string> hostNames = new Dictionary<int, string>();

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		internal static void SetName(int layer, string name) { hostNames[layer] = name; }

		public static string LayerToName(int layer)
		{
			if (hostNames.TryGetValue(layer, out string name))
				return name;
			return layer >= 0 && layer < names.Length ? names[layer] : "";
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl,
		Mouse0, Mouse1
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public readonly string menuItem;

		public ContextMenu(string itemName) { menuItem = itemName; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public static class Screen
	{
		/// <summary>
		/// These sizes are fixed, unlike Unity, where they follow the real window or screen.
		/// </summary>
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		static Texture2D black;

		/// <summary>
		/// Width and height are ignored and no pixels exist here, unlike Unity, which allocates the
		/// texture.
		/// </summary>
		public Texture2D(int width, int height) { }

		public static Texture2D blackTexture { get { return black ??= new Texture2D(4, 4); } }
	}

	public static class GUI
	{
		public static int depth { get; set; }
		public static Color color { get; set; } = Color.white;

		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the texture.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { }
	}
}
