// Stand-in for part of Unity 4's UnityEngine (outside code that can't be had here): renderers, materials, the camera, effects and audio
// sources, keeping their state only (nothing is drawn or heard), and UnityEngine.UI.Image.
namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float f) ? f : 0; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 o) ? o : Vector2.zero; }
	}

	public class Renderer : Component
	{
		Material own;
		public bool enabled = true;
		public int sortingOrder;
		/// <summary>
		/// Reading material gives one lazily made empty Material in this stub. Unity instead copies
		/// the renderer's shared material into a new instance.
		/// </summary>
		public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		/// <summary>
		/// This gives the first enabled camera on an active object, in Engine.objects order, with
		/// no tag check. Unity instead looks for an enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.activeInHierarchy && go.camera != null && go.camera.enabled) return go.camera;
				return null;
			}
		}

		float Focal() { return Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

		// A plain perspective projection onto Screen.width x Screen.height; z is the depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = p.z == 0 ? 0 : Focal() / p.z;
			return new Vector3(Screen.width / 2f + p.x * f, Screen.height / 2f + p.y * f, p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float f = position.z / Focal();
			Vector3 p = new Vector3((position.x - Screen.width / 2f) * f, (position.y - Screen.height / 2f) * f, position.z);
			return transform.position + transform.rotation * p;
		}
	}

	public class LensFlare : Behaviour
	{
		public float brightness = 1;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioSource : Behaviour
	{
		public bool mute, loop;
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }
		// Logged like AudioController's sounds, so a source's sound shows in the log.
		public void Play()
		{
			isPlaying = true;
			Debug.Log("Sound: " + name + (mute ? " (muted)" : ""));
		}
		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
	}
}
