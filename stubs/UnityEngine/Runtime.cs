// Stand-in for Unity's runtime services (UnityEngine): Time, Input, Screen, Application, PlayerPrefs, Resources, Debug, GUI, WWW and the yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static float levelLoad;
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get { return Engine.FrameStep; } }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Here this moves only by the fixed frame step on each frame, unlike Unity, where it reads
		/// the real clock and so also changes within a frame.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - levelLoad; } }
		public static int frameCount { get { return Engine.frameCount; } }
		internal static void Advance() { deltaTime = Engine.FrameStep * timeScale; time += deltaTime; unscaledTime += Engine.FrameStep; }
		internal static void LevelLoaded() { levelLoad = time; }
		internal static void Reset() { timeScale = 1; deltaTime = 0; time = 0; unscaledTime = 0; levelLoad = 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }

	public static class Input
	{
		static readonly List<Touch> current = new List<Touch>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get { return current.ToArray(); } }
		public static int touchCount { get { return current.Count; } }
		public static Touch GetTouch(int i) { return current[i]; }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		/// <summary>
		/// The button index is ignored in this and the next two methods, so any touch counts as
		/// every button, unlike Unity, which tells buttons 0, 1 and 2 apart.
		/// </summary>
		public static bool GetMouseButtonDown(int b) { return current.Any(t => t.phase == TouchPhase.Began); }
		public static bool GetMouseButton(int b) { return current.Count > 0; }
		public static bool GetMouseButtonUp(int b) { return current.Any(t => t.phase == TouchPhase.Ended); }

		/// <summary>For the host: the touches of the next frame.</summary>
		public static void SetTouches(params Touch[] t) { current.Clear(); current.AddRange(t); if (t.Length > 0) mousePosition = t[0].position; }
		/// <summary>For the host: a key down during the next frame.</summary>
		public static void PressKey(KeyCode k) { down.Add(k); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Clear() { current.Clear(); down.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width = 900;
		public static int height = 1400;
		public static float dpi = 320;
		public static bool fullScreen = true;
		public static int sleepTimeout;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
		Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
		Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = Hugarian
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1 : 0; } }
		public bool allowSceneActivation = true;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static string persistentDataPath = "save";
		public static string dataPath = AppContext.BaseDirectory;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate = -1;
		public static string version = "1.0";

		public static void LoadLevel(string name) { Engine.QueueLoad(name); }
		/// <summary>
		/// The level is only queued, and the operation returned is already done, unlike Unity,
		/// where isDone stays false until loading ends.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name) { Engine.QueueLoad(name); return new AsyncOperation { isDone = true }; }
		/// <summary>
		/// Here the URL is only printed to the console, while Unity opens it in the browser or the
		/// app that handles it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
		public static void Quit() { Console.WriteLine("[quit]"); Engine.quitRequested = true; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string File { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		static Dictionary<string, object> Values
		{
			get { if (values == null) Reload(); return values; }
		}

		/// <summary>For the host and tests: forgets what is in memory and reads the file again.</summary>
		public static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!System.IO.File.Exists(File)) return;
			foreach (JsonProperty p in JsonDocument.Parse(System.IO.File.ReadAllText(File)).RootElement.EnumerateObject())
			{
				JsonElement v = p.Value;
				if (v.ValueKind == JsonValueKind.String) values[p.Name] = v.GetString();
				else if (v.TryGetInt32(out int i)) values[p.Name] = i;
				else values[p.Name] = v.GetSingle();
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int d) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : d; }
		public static void SetInt(string key, int v) { Values[key] = v; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float d) { object v; return Values.TryGetValue(key, out v) && (v is float || v is int) ? Convert.ToSingle(v) : d; }
		public static void SetFloat(string key, float v) { Values[key] = v; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string d) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : d; }
		public static void SetString(string key, string v) { Values[key] = v; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}

	public static class Resources
	{
		// what lies under Resources/ beside the game: text files load as TextAssets
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
			// Only text assets load here, and any other asset type gives null, unlike Unity, which
			// loads every asset kind kept under Resources.
			if (file == null || !type.IsAssignableFrom(typeof(TextAsset))) return null;
			return new TextAsset { name = Path.GetFileName(path), text = System.IO.File.ReadAllText(file) };
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message, Object context) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
		public static void LogError(object message, Object context) { Console.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
		public static void LogException(Exception e) { Console.WriteLine(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace); }
	}

	public static class GUI
	{
		/// <summary>The labels drawn this frame, as "object name: text", for the host's screen.</summary>
		public static readonly List<string> labels = new List<string>();
		internal static string owner;
		/// <summary>
		/// Nothing is drawn, and the position, and the style in the overload below, are ignored:
		/// the text only goes into labels, unlike Unity, which draws it in the given rect.
		/// </summary>
		public static void Label(Rect position, string text) { labels.Add(owner + ": " + text); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}
	public class GUIStyleState { public Color textColor; }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>A fetch of a file:// or web URL; a web fetch that fails (offline) sets error.</summary>
	public class WWW : IDisposable
	{
		readonly System.Threading.Tasks.Task<byte[]> task;
		public string url { get; private set; }
		public WWW(string url)
		{
			this.url = url;
			task = System.Threading.Tasks.Task.Run(() => Fetch(url));
		}
		static byte[] Fetch(string url)
		{
			if (url.StartsWith("file://")) return System.IO.File.ReadAllBytes(new Uri(url).LocalPath);
			using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(5) })
				return client.GetByteArrayAsync(url).GetAwaiter().GetResult();
		}
		public bool isDone { get { return task.IsCompleted; } }
		public float progress { get { return isDone ? 1 : 0; } }
		public string error { get { return task.IsFaulted ? task.Exception.GetBaseException().Message : null; } }
		public byte[] bytes { get { task.Wait(); return task.IsFaulted ? new byte[0] : task.Result; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return Texture2D.FromBytes(bytes); } }
		public void Dispose() { }
	}
}
