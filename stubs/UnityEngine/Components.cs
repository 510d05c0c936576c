// Stand-in for Unity's assets and scene components (UnityEngine): blank assets, renderers, colliders, physics, camera, audio, animation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public float pixelsPerUnit = 100;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" }; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Out-of-range coordinates are clamped here; Unity clamps or repeats them according to the
		/// texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] c) { pixels = (Color[])c.Clone(); }
		public void Apply() { }
		// no JPEG encoder here: the raw RGB bytes stand for the picture
		public byte[] EncodeToJPG() { return pixels.SelectMany(c => new[] { (byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255) }).ToArray(); }
		// a PNG's size is read from its header; the pixels stay blank
		internal static Texture2D FromBytes(byte[] b)
		{
			bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
			// Anything but a PNG, JPEG included, gives a blank 8 by 8 texture; Unity decodes JPEGs
			// at their real size.
			return png ? new Texture2D(BE(b, 16), BE(b, 20)) : new Texture2D(8, 8);
		}
		static int BE(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(Material source) { if (source != null) { name = source.name; color = source.color; mainTexture = source.mainTexture; } }
		public Material() { }
	}

	public class Font : Object { public Material material; }

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] bool playing;
		public bool isPlaying { get { return playing; } }
		public bool enableEmission = true;
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Clear and Emit do nothing and no particles exist; isPlaying only follows Play and Stop.
		/// </summary>
		public void Clear() { }
		public void Emit(int count) { }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		// whether the world point lies in the box, in the collider's own space
		internal bool Holds(Vector2 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			return Math.Abs(l.x - offset.x) <= size.x / 2 && Math.Abs(l.y - offset.y) <= size.y / 2;
		}
	}

	public class Rigidbody2D : Component { public bool isKinematic; public Vector2 velocity; }

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics2D
	{
		// every active, enabled box collider whose world box holds the point
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			// Direction and distance are ignored: only box colliders holding the origin are hit,
			// in no set order, where Unity casts along the ray and sorts hits by distance.
			return Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled && c.Holds(origin)).Select(c => new RaycastHit2D { collider = c, point = origin }).ToArray();
		}
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction); }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static int NameToLayer(string name)
		{
			int i = names.IndexOf(name);
			// An unknown name is added as a new layer, so the first one gives 6; Unity's
			// NameToLayer gives -1 for an undefined layer.
			if (i < 0) { names.Add(name); i = names.Count - 1; }
			return i;
		}
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);
		public Color backgroundColor;
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
		public float aspect { get { return pixelRect.width / pixelRect.height; } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		// an orthographic projection centred on the camera's view rect
		float PixelsPerUnit { get { return pixelRect.height / (2 * orthographicSize); } }
		/// <summary>
		/// Always maps orthographically, whatever orthographic holds, where Unity projects in
		/// perspective when it is false.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector2 c = pixelRect.center;
			return transform.position + transform.rotation * new Vector3((p.x - c.x) / PixelsPerUnit, (p.y - c.y) / PixelsPerUnit, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 c = pixelRect.center;
			return new Vector3(c.x + l.x * PixelsPerUnit, c.y + l.y * PixelsPerUnit, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) { Rect r = pixelRect; return ScreenToWorldPoint(new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z)); }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute, playOnAwake;
		[NonSerialized] float endsAt = -1;
		public bool isPlaying { get { return endsAt >= 0 && (loop || Time.unscaledTime < endsAt); } }
		public void Play()
		{
			Console.WriteLine("[audio] " + (loop ? "loop " : "play ") + (clip != null ? clip.name : "none"));
			endsAt = Time.unscaledTime + (clip != null ? clip.length : 0);
		}
		public void PlayOneShot(AudioClip c) { Console.WriteLine("[audio] play " + (c != null ? c.name : "none")); }
		public void PlayOneShot(AudioClip c, float volume) { PlayOneShot(c); }
		public void Stop() { if (endsAt >= 0) Console.WriteLine("[audio] stop " + (clip != null ? clip.name : "none")); endsAt = -1; }
		public void Pause() { endsAt = -1; }
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1, time, length = 1;
		public bool enabled;
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
	}

	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		public bool playAutomatically = true;
		[NonSerialized] Dictionary<string, AnimationState> states;
		[NonSerialized] string playing;
		public bool isPlaying { get { return playing != null; } }
		public AnimationState this[string name]
		{
			get
			{
				if (states == null) states = new Dictionary<string, AnimationState>();
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					AnimationClip c = clips.Concat(new[] { clip }).FirstOrDefault(x => x != null && x.name == name);
					states[name] = s = new AnimationState { name = name, length = c != null ? c.length : 1 };
				}
				return s;
			}
		}
		public System.Collections.IEnumerator GetEnumerator() { return clips.Concat(new[] { clip }).Where(c => c != null).Select(c => c.name).Distinct().Select(n => this[n]).ToList().GetEnumerator(); }
		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>
		/// Time never advances here, so a clip plays until Stop; in Unity a non-looping clip stops
		/// at its end, and Play fails for a missing clip.
		/// </summary>
		public bool Play(string name) { playing = name; this[name].enabled = true; this[name].time = 0; return true; }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public bool IsPlaying(string name) { return playing == name; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		[NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		/// <summary>
		/// Parameters are only stored: no state machine runs, and triggers are never consumed as
		/// they are in Unity.
		/// </summary>
		public void Play(string state) { parameters["state"] = state; }
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public int length { get { return keys.Length; } }
		// straight lines between the keys, flat beyond them
		public float Evaluate(float t)
		{
			if (keys == null || keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, t));
			return keys[keys.Length - 1].value;
		}
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }
	}
}
