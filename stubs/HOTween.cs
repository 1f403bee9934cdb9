// Stand-in for the HOTween tween library (outside code that can't be had here): tweens public fields and properties by name on game time.
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween {
	/// <summary>
	/// HOTween's EaseType offers many more curves than these four.
	/// </summary>
	public enum EaseType { Linear, EaseOutExpo, EaseInOutSine, EaseOutQuad }

	/// <summary>
	/// HOTween's LoopType also has Incremental, which this stub lacks.
	/// </summary>
	public enum LoopType { Restart, Yoyo, YoyoInverse }

	public enum UpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }

	public class TweenParms {
		internal class PropParm {
			public string name;
			public object value;
			public bool relative;
		}

		internal List<PropParm> props = new List<PropParm>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal float delay;
		internal bool speedBased;
		internal string id;
		internal System.Action onComplete;
		internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;

		public TweenParms Prop (string name, object value) {
			return Prop(name, value, false);
		}

		public TweenParms Prop (string name, object value, bool relative) {
			props.Add(new PropParm { name = name, value = value, relative = relative });
			return this;
		}

		public TweenParms Ease (EaseType easeType) {
			ease = easeType;
			return this;
		}

		public TweenParms Loops (int count, LoopType type) {
			loops = count;
			loopType = type;
			return this;
		}

		public TweenParms Delay (float seconds) {
			delay = seconds;
			return this;
		}

		public TweenParms SpeedBased () {
			speedBased = true;
			return this;
		}

		public TweenParms Id (string tweenId) {
			id = tweenId;
			return this;
		}

		public TweenParms OnComplete (System.Action action) {
			onComplete = action;
			return this;
		}

		public TweenParms UpdateType (UpdateType type) {
			updateType = type;
			return this;
		}
	}

	public static class HOTween {
		static List<Tween> tweens = new List<Tween>();
		static HOTweenUpdater updater;

		/// <summary>
		/// This stub returns nothing, while HOTween's To returns the Tweener it made.
		/// </summary>
		public static void To (object target, float duration, TweenParms parms) {
			if (target == null) {
				return;
			}
			if (updater == null) {
				GameObject go = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				updater = go.AddComponent<HOTweenUpdater>();
				tweens.Clear();
			}
			Tween tween = new Tween(target, duration, parms);
			tweens.Add(tween);
			tween.Advance(0);
		}

		public static void Kill (object target) {
			foreach (Tween t in tweens) {
				if (ReferenceEquals(t.target, target)) {
					t.done = true;
				}
			}
			tweens.RemoveAll(t => t.done);
		}

		public static void Kill (string id) {
			foreach (Tween t in tweens) {
				if (t.parms.id == id) {
					t.done = true;
				}
			}
			tweens.RemoveAll(t => t.done);
		}

		internal static void Step (float deltaTime, float unscaledDeltaTime) {
			foreach (Tween t in tweens.ToArray()) {
				if (!t.done) {
					// Update, LateUpdate and FixedUpdate tweens all advance here, in one Update
					// pass on scaled time, while HOTween runs each in its own loop, the
					// FixedUpdate ones on the fixed step.
					t.Advance(t.parms.updateType == Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate ? unscaledDeltaTime : deltaTime);
				}
			}
			tweens.RemoveAll(t => t.done);
		}
	}

	internal class Tween {
		class Slot {
			public MemberInfo member;
			public System.Type type;
			public object start;
			public object end;
		}

		public object target;
		public TweenParms parms;
		public bool done;
		float duration;
		float elapsed;
		bool started;
		List<Slot> slots = new List<Slot>();

		public Tween (object target, float duration, TweenParms parms) {
			this.target = target;
			this.duration = duration;
			this.parms = parms;
		}

		bool TargetGone () {
			UnityEngine.Object uo = target as UnityEngine.Object;
			return !ReferenceEquals(uo, null) && uo == null;
		}

		public void Advance (float dt) {
			if (done) {
				return;
			}
			if (TargetGone()) {
				done = true;
				return;
			}
			elapsed += dt;
			if (elapsed < parms.delay) {
				return;
			}
			if (!started) {
				started = true;
				Begin();
			}
			float t = elapsed - parms.delay;
			if (duration <= 0) {
				Finish();
				return;
			}
			if (parms.loops >= 0 && t >= duration * Mathf.Max(parms.loops, 1)) {
				Finish();
				return;
			}
			int loop = (int)(t / duration);
			Apply(LoopProgress(loop, (t - loop * duration) / duration));
		}

		float LoopProgress (int loop, float f) {
			if (loop % 2 == 1 && parms.loopType == LoopType.Yoyo) {
				return Ease(1 - f);
			}
			if (loop % 2 == 1 && parms.loopType == LoopType.YoyoInverse) {
				return 1 - Ease(f);
			}
			return Ease(f);
		}

		float Ease (float f) {
			switch (parms.ease) {
			case EaseType.Linear:
				return f;
			case EaseType.EaseOutExpo:
				return f >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * f);
			case EaseType.EaseInOutSine:
				return -0.5f * (Mathf.Cos(Mathf.PI * f) - 1);
			default:
				return -f * (f - 2);
			}
		}

		void Finish () {
			int loops = Mathf.Max(parms.loops, 1);
			Apply(parms.loopType != LoopType.Restart && loops % 2 == 0 ? 0 : 1);
			done = true;
			if (parms.onComplete != null) {
				parms.onComplete();
			}
		}

		void Begin () {
			float distance = 0;
			foreach (TweenParms.PropParm p in parms.props) {
				Slot s = new Slot();
				s.member = FindMember(p.name);
				if (s.member == null) {
					Debug.Log("HOTween: " + target.GetType().Name + " has no public field or property " + p.name);
					continue;
				}
				s.type = s.member is FieldInfo ? ((FieldInfo)s.member).FieldType : ((PropertyInfo)s.member).PropertyType;
				s.start = Get(s.member);
				if (s.type == typeof(string)) {
					string from = (string)s.start ?? "";
					string to = p.value == null ? "" : p.value.ToString();
					s.start = from;
					s.end = p.relative ? from + to : to;
					distance = Mathf.Max(distance, Mathf.Abs(((string)s.end).Length - from.Length));
				} else {
					float[] from = ValuePlug.ToFloats(s.start);
					float[] by = ValuePlug.ToFloats(p.value, from.Length);
					if (from.Length == 0 || by.Length != from.Length) {
						Debug.Log("HOTween: can't tween " + p.name + " of type " + s.type.Name);
						continue;
					}
					float[] to = new float[from.Length];
					for (int i = 0; i < to.Length; i++) {
						to[i] = p.relative ? from[i] + by[i] : by[i];
					}
					s.start = from;
					s.end = to;
					distance = Mathf.Max(distance, ValuePlug.Distance(from, to));
				}
				slots.Add(s);
			}
			if (parms.speedBased) {
				duration = duration > 0 ? distance / duration : 0;
			}
		}

		void Apply (float p) {
			foreach (Slot s in slots) {
				if (s.type == typeof(string)) {
					string to = (string)s.end;
					int n = Mathf.Clamp(Mathf.RoundToInt(p * to.Length), 0, to.Length);
					Set(s.member, to.Substring(0, n));
				} else {
					float[] from = (float[])s.start;
					float[] to = (float[])s.end;
					float[] v = new float[from.Length];
					for (int i = 0; i < v.Length; i++) {
						v[i] = from[i] + (to[i] - from[i]) * p;
					}
					Set(s.member, ValuePlug.FromFloats(v, s.type));
				}
			}
		}

		MemberInfo FindMember (string name) {
			System.Type type = target.GetType();
			FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
			if (field != null) {
				return field;
			}
			PropertyInfo prop = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (prop != null && prop.CanRead && prop.CanWrite) {
				return prop;
			}
			return null;
		}

		object Get (MemberInfo member) {
			return member is FieldInfo ? ((FieldInfo)member).GetValue(target) : ((PropertyInfo)member).GetValue(target, null);
		}

		void Set (MemberInfo member, object value) {
			if (member is FieldInfo) {
				((FieldInfo)member).SetValue(target, value);
			} else {
				((PropertyInfo)member).SetValue(target, value, null);
			}
		}
	}
}

namespace Holoville.HOTween.Core {
	internal class HOTweenUpdater : MonoBehaviour {
		void Update () {
			Holoville.HOTween.HOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);
		}
	}
}

namespace Holoville.HOTween.Plugins {
	internal static class ValuePlug {
		/// <summary>
		/// Only numbers, Vector2, Vector3 and Color become floats here, so Begin logs and skips any
		/// other type, while HOTween also has plugins for types such as Quaternion, Vector4 and
		/// Rect.
		/// </summary>
		public static float[] ToFloats (object value, int size = 0) {
			if (value is float || value is int || value is double) {
				return new float[] { System.Convert.ToSingle(value) };
			}
			if (value is Vector2) {
				Vector2 v = (Vector2)value;
				return size == 3 ? new float[] { v.x, v.y, 0 } : new float[] { v.x, v.y };
			}
			if (value is Vector3) {
				Vector3 v = (Vector3)value;
				return size == 2 ? new float[] { v.x, v.y } : new float[] { v.x, v.y, v.z };
			}
			if (value is Color) {
				Color c = (Color)value;
				return new float[] { c.r, c.g, c.b, c.a };
			}
			return new float[0];
		}

		public static object FromFloats (float[] v, System.Type type) {
			if (type == typeof(int)) {
				return Mathf.RoundToInt(v[0]);
			}
			if (type == typeof(Vector2)) {
				return new Vector2(v[0], v[1]);
			}
			if (type == typeof(Vector3)) {
				return new Vector3(v[0], v[1], v[2]);
			}
			if (type == typeof(Color)) {
				return new Color(v[0], v[1], v[2], v[3]);
			}
			return v[0];
		}

		public static float Distance (float[] a, float[] b) {
			float sum = 0;
			for (int i = 0; i < a.Length; i++) {
				sum += (b[i] - a[i]) * (b[i] - a[i]);
			}
			return Mathf.Sqrt(sum);
		}
	}
}
