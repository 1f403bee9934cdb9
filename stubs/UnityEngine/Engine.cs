// Stand-in for part of Unity 4's UnityEngine (outside code that can't be had here): the frame loop, scenes, Instantiate, Invoke, Time, Input and Resources,
// plus Host, the one entry of its own through which example/ and the tests play Unity's part.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Pending { public object target; public string method; public float due; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Pending> destroys = new List<Pending>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly List<KeyValuePair<string, bool>> loads = new List<KeyValuePair<string, bool>>();
		internal static int prefabDepth, buildDepth;
		static readonly List<GameObject> built = new List<GameObject>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool quit;

		internal static void Join(GameObject go)
		{
			if (go.isPrefab) return;
			objects.Add(go);
			if (buildDepth > 0) built.Add(go);
		}

		internal static MethodInfo Method(Type type, string name, int args)
		{
			string key = type.FullName + "." + name + "/" + args;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
			return methods[key] = found;
		}

		internal static void Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Method(mb.GetType(), name, arg == null ? 0 : 1);
			if (m == null) return;
			try { m.Invoke(mb, arg == null ? null : new[] { arg }); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		// Runs Awake on every component of an active object tree that has not had it yet.
		internal static void Wake(GameObject go)
		{
			if (go.isPrefab || buildDepth > 0 || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.awoken || mb.destroyed) continue;
				mb.awoken = true;
				Call(mb, "Awake");
			}
			foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		// The enabled scripts of active objects that have had their Start (or, with started false, are due it).
		internal static IEnumerable<MonoBehaviour> Running(bool started = true)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && mb.started == started && mb.enabled && !mb.destroyed) yield return mb;
		}

		/// <summary>
		/// Unlike Unity's frame loop, this one calls LateUpdate on no script.
		/// </summary>
		internal static void Frame()
		{
			// What a command destroyed between frames is gone before this one, as at the end of the frame it came in.
			Flush();
			Input.BeginFrame();
			Time.Advance();
			foreach (MonoBehaviour mb in Running(false))
			{
				mb.started = true;
				Call(mb, "Start");
			}
			while (Time.TakeFixedStep())
			{
				foreach (MonoBehaviour mb in Running()) Call(mb, "FixedUpdate");
				Physics.Step();
				Time.inFixed = false;
			}
			foreach (MonoBehaviour mb in Running()) Call(mb, "Update");
			foreach (Pending p in invokes.FindAll(p => p.due <= Time.time + 1e-4f).OrderBy(p => p.due))
			{
				if (!invokes.Remove(p)) continue;
				MonoBehaviour mb = (MonoBehaviour)p.target;
				if (!mb.destroyed) Call(mb, p.method);
			}
			Camera view = Camera.main;
			foreach (MonoBehaviour mb in Running())
				if (mb.renderer != null && mb.renderer.enabled && view != null && Seen(view.WorldToScreenPoint(mb.transform.position))) Call(mb, "OnWillRenderObject");
			foreach (MonoBehaviour mb in Running()) Call(mb, "OnGUI");
			Flush();
			while (loads.Count > 0)
			{
				var load = loads[0];
				loads.RemoveAt(0);
				Load(load.Key, load.Value);
			}
		}

		static void Flush()
		{
			foreach (Pending p in destroys.FindAll(p => p.due <= Time.time + 1e-4f))
			{
				destroys.Remove(p);
				Kill((Object)p.target);
			}
		}

		// In front of the camera and within the screen.
		static bool Seen(Vector3 p) { return p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height; }

		internal static void Destroy(Object obj, float delay)
		{
			if (!ReferenceEquals(obj, null)) destroys.Add(new Pending { target = obj, due = Time.time + delay });
		}

		/// <summary>
		/// Destroying here calls no OnDestroy, while Unity calls it on each script it destroys.
		/// </summary>
		internal static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				obj.destroyed = true;
				if (obj is Component c) c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			go.transform.SetParentRaw(null);
			objects.Remove(go);
			invokes.RemoveAll(p => ReferenceEquals(((Component)p.target).gameObject, go));
		}

		internal static void Load(string name, bool additive)
		{
			// An unregistered name throws from the end-of-frame load, while Unity logs an error
			// and loads nothing.
			if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("No scene registered as " + name);
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null && !go.kept) Kill(go);
				Application.loadedLevelName = name;
			}
			Build(build);
		}

		// Objects made while a scene (or a copy) is being built get their Awake once all of them exist, as in a scene load.
		static void Build(Action build)
		{
			buildDepth++;
			try { build(); }
			finally { buildDepth--; }
			if (buildDepth > 0) return;
			GameObject[] made = built.ToArray();
			built.Clear();
			foreach (GameObject go in made) Wake(go);
		}

		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = null;
			Build(() =>
			{
				copy = CopyTree(source, null, map, pairs);
				foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
				copy.name = source.name + "(Clone)";
				copy.transform.localPosition = position ?? source.transform.position;
				copy.transform.localRotation = rotation ?? source.transform.rotation;
			});
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			bool rect = source.transform is RectTransform;
			GameObject copy = rect ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			copy.layer = source.layer;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParentRaw(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (rect) pairs.Add(new KeyValuePair<Component, Component>(source.transform, copy.transform));
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component made = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
				map[c] = made;
				pairs.Add(new KeyValuePair<Component, Component>(c, made));
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		/// <summary>
		/// Private fields are copied as well as public ones, while Unity's Instantiate copies only
		/// serialized fields (public or marked SerializeField) and leaves other private fields at
		/// their initial values.
		/// </summary>
		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				if (t == typeof(Transform)) break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = f.GetValue(from);
					if (Copyable(v)) f.SetValue(to, CopyValue(v, map));
				}
			}
		}

		static bool Copyable(object v)
		{
			if (v == null || v is string || v is Object || v.GetType().IsValueType || v is Array) return true;
			Type t = v.GetType();
			return (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || t.IsDefined(typeof(SerializableAttribute), false);
		}

		// A reference into the copied tree points at the copy; arrays, lists and [Serializable] classes are copied; materials are copied once.
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			if (v is Material material) return map[v] = new Material(material);
			if (v is Object) return v;
			if (v is Array array)
			{
				Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(array.GetValue(i), map), i);
				return a;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) l.Add(CopyValue(item, map));
				return l;
			}
			object made = Activator.CreateInstance(v.GetType(), true);
			map[v] = made;
			CopyFields(v, made, v.GetType(), map);
			return made;
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Kill(go);
			objects.Clear();
			invokes.Clear();
			destroys.Clear();
			loads.Clear();
			built.Clear();
			prefabDepth = buildDepth = 0;
			quit = false;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			Physics.Reset();
		}
	}

	public static class Host
	{
		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }
		// Builds a prefab: its objects join no scene and run no script; only the copies that Instantiate places do.
		public static GameObject Prefab(string resourceName, Func<GameObject> build)
		{
			Engine.prefabDepth++;
			GameObject root;
			try { root = build(); }
			finally { Engine.prefabDepth--; }
			if (resourceName != null) Engine.prefabs[resourceName] = root;
			return root;
		}
		public static void Layer(int layer, string name) { LayerMask.SetName(layer, name); }
		public static void PrefsFile(string path) { PlayerPrefs.UseFile(path); }
		public static IEnumerable<KeyValuePair<string, string>> Prefs() { return PlayerPrefs.All(); }
		public static void Load(string scene) { Engine.Load(scene, false); }
		public static void Press(KeyCode key) { Input.pressed.Add(key); }
		public static void Touch(float x, float y) { Input.Touch(new Vector3(x, y, 0)); }
		public static void Untouch() { Input.Untouch(); }
		public static void Tilt(float x) { Input.acceleration = new Vector3(x, Input.acceleration.y, Input.acceleration.z); }
		public static void Frame() { Engine.Frame(); }
		public static void Play(float seconds)
		{
			for (int i = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.frameTime)); i > 0 && !Engine.quit; i--) Engine.Frame();
		}
		public static bool HasQuit { get { return Engine.quit; } }
		public static IEnumerable<GameObject> Objects() { return Engine.objects.ToArray(); }
		// Drops every object, timer, key and saved value, for a test that starts anew; registered scenes and prefabs stay.
		public static void Reset() { Engine.Reset(); }
	}

	public class AsyncOperation
	{
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// This stub always reports Android, while Unity reports the platform the player runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void LoadLevel(string name) { Engine.loads.Add(new KeyValuePair<string, bool>(name, false)); }
		/// <summary>
		/// The load happens at the end of the frame, as with LoadLevel, and the AsyncOperation
		/// returned has none of the isDone or progress that Unity's carries.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return new AsyncOperation();
		}
		public static void LoadLevelAdditive(string name) { Engine.loads.Add(new KeyValuePair<string, bool>(name, true)); }
		/// <summary>
		/// This only logs and sets a flag that stops Host.Play, while Unity's Quit closes the
		/// player and is ignored in the editor.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Quit");
			Engine.quit = true;
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.prefabs.TryGetValue(path, out GameObject go) ? go : null; }
	}

	public static class Time
	{
		/// <summary>
		/// Each frame is exactly 0.02 s of unscaled time here, while Unity measures the real length
		/// of each frame. With fixedDeltaTime left at 0.02, this gives one physics step a frame at
		/// timeScale 1.
		/// </summary>
		internal const float frameTime = 0.02f;
		static float accumulated;
		internal static bool inFixed;
		public static float timeScale = 1;
		public static float time { get; private set; }
		public static float fixedDeltaTime = frameTime;
		public static float unscaledDeltaTime { get { return frameTime; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameTime * timeScale; } }

		internal static void Advance()
		{
			time += frameTime * timeScale;
			accumulated += frameTime * timeScale;
		}
		// The physics steps due this frame: one a frame at normal speed, none while time stands still.
		internal static bool TakeFixedStep()
		{
			if (accumulated < fixedDeltaTime - 1e-5f) return false;
			accumulated -= fixedDeltaTime;
			inFixed = true;
			return true;
		}
		internal static void Reset()
		{
			time = accumulated = 0;
			timeScale = 1;
			inFixed = false;
		}
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool touching, touchDown, touchUp, touchBegins, touchEnds;
		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; internal set; }

		internal static void Touch(Vector3 position)
		{
			if (!touching) touchBegins = true;
			touching = true;
			mousePosition = position;
		}
		internal static void Untouch()
		{
			if (touching) touchEnds = true;
			touching = false;
		}
		// A key the host presses is down for one frame and up the next.
		internal static void BeginFrame()
		{
			up.Clear();
			up.UnionWith(down);
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
			touchDown = touchBegins;
			touchUp = touchEnds;
			touchBegins = touchEnds = false;
		}
		internal static void Reset()
		{
			pressed.Clear();
			down.Clear();
			up.Clear();
			touching = touchDown = touchUp = touchBegins = touchEnds = false;
			mousePosition = acceleration = Vector3.zero;
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// Only button 0 exists here, driven by Host.Touch, while Unity also reports buttons 1 and
		/// 2 from the mouse.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && touching; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && touchDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && touchUp; }
		/// <summary>
		/// This gives 0 for every axis, while Unity reads the named axis from its input settings.
		/// </summary>
		public static float GetAxis(string axisName) { return 0; }
	}
}
