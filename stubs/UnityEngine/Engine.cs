// Stand-in for the Unity player loop, for the host only: the scene registry, the objects alive, messages, coroutines and the frame stepper.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static string pendingScene;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public const float FrameStep = 1f / 60f;
		public static int frameCount { get; private set; }
		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested;

		/// <summary>Names a scene and the builder that fills it.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static bool HasScene(string name) { return scenes.ContainsKey(name); }

		/// <summary>Forgets every object, time and input, as a fresh start of the player.</summary>
		public static void Reset()
		{
			// the old objects die with the old player, so that no static still finds them
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects = new List<GameObject>(); behaviours = new List<MonoBehaviour>(); coroutines = new List<Coroutine>();
			pendingDestroy.Clear(); pendingScene = null; frameCount = 0; quitRequested = false;
			Time.Reset(); Input.Clear(); GUI.labels.Clear(); Application.loadedLevelName = "";
			// the other stand-ins' state
			AndroidPlugin.Core.handler = null; AndroidPlugin.Core.answers.Clear(); AndroidPlugin.GameServices.signedIn = false; AndroidPlugin.Alerts.scheduled.Clear();
			UnityEngine.Advertisements.Advertisement.initialized = false; UnityEngine.Advertisements.Advertisement.nextResult = UnityEngine.Advertisements.ShowResult.Finished;
		}

		/// <summary>Makes a built object tree a prefab: outside every scene, no messages, kept through loads.</summary>
		public static GameObject MakeAsset(GameObject go)
		{
			go.asset = true;
			objects.Remove(go);
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) objects.Remove(t.gameObject);
			return go;
		}

		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }
		/// <summary>Every object in the loaded scenes, active or not.</summary>
		public static IEnumerable<GameObject> AllObjects() { return SceneObjects(); }

		internal static void Register(GameObject g) { objects.Add(g); }

		/// <summary>A copied behaviour joins the frames; Instantiate wakes it once its fields are copied.</summary>
		internal static void Track(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) behaviours.Add(b);
		}

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			if (c.gameObject.activeInHierarchy) { Awake(b); if (b.enabled) Message(b, "OnEnable", null, false); }
		}

		static void Awake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Message(b, "Awake", null, false);
		}

		internal static void Enable(MonoBehaviour b) { Awake(b); Message(b, "OnEnable", null, false); }

		static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToList()) foreach (GameObject x in Tree(c.gameObject)) yield return x;
		}

		// the root and the objects under it that are active themselves
		static IEnumerable<GameObject> ActiveTree(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToList()) if (c.gameObject.activeSelf) foreach (GameObject x in ActiveTree(c.gameObject)) yield return x;
		}

		internal static void Activated(GameObject root)
		{
			foreach (GameObject g in Tree(root))
			{
				if (!g.activeInHierarchy) continue;
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (!g.activeInHierarchy) break;
					Awake(b);
					if (b.enabled && !b.destroyed && g.activeInHierarchy) Message(b, "OnEnable", null, false);
				}
			}
		}

		internal static void Deactivated(GameObject root)
		{
			foreach (GameObject g in ActiveTree(root))
			{
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
					if (b.awoken && b.enabled) Message(b, "OnDisable", null, false);
				coroutines.RemoveAll(c => c.owner.gameObject == g);
			}
		}

		internal static void Reparented(GameObject g, bool wasActive)
		{
			if (g.transform.parent == null && !g.asset && !objects.Contains(g) && !g.destroyed) objects.Add(g);
			bool now = g.activeInHierarchy;
			if (!wasActive && now) Activated(g);
			else if (wasActive && !now) Deactivated(g);
		}

		internal static void MakeRect(GameObject g)
		{
			Transform old = g.transform;
			if (old is RectTransform) return;
			RectTransform r = new RectTransform();
			r.gameObject = g;
			r.m_LocalPosition = old.m_LocalPosition; r.m_LocalRotation = old.m_LocalRotation; r.m_LocalScale = old.m_LocalScale;
			r.m_Parent = old.m_Parent; r.children = old.children;
			foreach (Transform c in r.children) c.m_Parent = r;
			if (old.m_Parent != null) old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = r;
			g.components[0] = r;
		}

		// ---- messages ----

		static MethodInfo Find(Type t, string name)
		{
			(Type, string) key = (t, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
			{
				m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(i => i.Name == name && i.GetParameters().Length <= 1);
				if (m != null) break;
			}
			methods[key] = m;
			return m;
		}

		internal static object Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return null;
			return m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
		}

		/// <summary>Sends a message; an exception is logged and the frame goes on. Returns whether the method exists.</summary>
		internal static bool Message(MonoBehaviour b, string name, object arg, bool withArg)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		/// <summary>Sends OnApplicationPause(paused) to every active script.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Live()) if (b.enabled) Message(b, "OnApplicationPause", paused, true);
		}

		// ---- coroutines ----

		internal class Invoker : IEnumerator
		{
			public MonoBehaviour b; public string method; public float delay, rate; bool waited;
			public object Current { get; private set; }
			public bool MoveNext()
			{
				if (waited) { Message(b, method, null, false); if (rate < 0) return false; Current = new WaitForSeconds(rate); return true; }
				waited = true; Current = delay > 0 ? new WaitForSeconds(delay) : null;
				if (delay <= 0) { Message(b, method, null, false); if (rate < 0) return false; Current = new WaitForSeconds(rate); }
				return true;
			}
			public void Reset() { }
		}
		internal static IEnumerator Repeat(MonoBehaviour b, string method, float delay, float rate) { return new Invoker { b = b, method = method, delay = delay, rate = rate }; }

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = b };
			c.stack.Push(routine);
			if (!b.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!"); c.done = true; return c; }
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour b, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == b && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
		}
		internal static bool HasCoroutine(MonoBehaviour b, Func<Coroutine, bool> which) { return coroutines.Any(c => c.owner == b && !c.done && which(c)); }

		static bool Ready(Coroutine c)
		{
			object w = c.waiting;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		// runs the coroutine until its next wait
		static void Advance(Coroutine c)
		{
			c.waiting = null;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.stack.Clear(); break; }
				if (c.done) return;
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.waiting = y;
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		// ---- frames ----

		static List<MonoBehaviour> Live()
		{
			behaviours.RemoveAll(b => b.destroyed);
			return behaviours.Where(b => !b.destroyed && b.awoken && b.gameObject.activeInHierarchy).ToList();
		}

		/// <summary>Runs one frame: the phone plugin's answers, pending Starts, Update, coroutines, LateUpdate, OnGUI, then destroys and a pending scene load.</summary>
		public static void Step()
		{
			Time.Advance();
			AndroidPlugin.Core.DeliverAnswers();
			foreach (MonoBehaviour b in Live()) if (!b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.started = true; Message(b, "Start", null, false); }
			foreach (MonoBehaviour b in Live()) if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Message(b, "Update", null, false);
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
				if (Ready(c)) Advance(c);
			}
			foreach (MonoBehaviour b in Live()) if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Message(b, "LateUpdate", null, false);
			GUI.labels.Clear();
			// OnGUI runs once per frame here, after every LateUpdate. Unity calls OnGUI several
			// times per frame instead: once for layout, once for repaint, and once for each input
			// event.
			foreach (MonoBehaviour b in Live()) if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) { GUI.owner = b.name; Message(b, "OnGUI", null, false); }
			Input.EndFrame();
			EndOfFrame();
			frameCount++;
		}

		/// <summary>Runs the destroys that are due and a pending scene load.</summary>
		public static void EndOfFrame()
		{
			DueDestroys();
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s); }
		}

		static void DueDestroys()
		{
			foreach (KeyValuePair<Object, float> d in pendingDestroy.ToList())
				if (d.Value <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.Key); }
		}

		internal static void QueueDestroy(Object o, float t) { pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (g.activeInHierarchy) Deactivated(g);
				foreach (GameObject x in Tree(g).Reverse().ToList())
				{
					foreach (Component c in x.components.ToList()) { if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Message((MonoBehaviour)c, "OnDestroy", null, false); c.destroyed = true; }
					x.destroyed = true;
					coroutines.RemoveAll(c => c.owner.gameObject == x);
				}
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.RemoveAll(x => x.destroyed);
				return;
			}
			Component comp = (Component)o;
			MonoBehaviour b = comp as MonoBehaviour;
			if (b != null && b.awoken && b.gameObject.activeInHierarchy)
			{
				if (b.enabled) Message(b, "OnDisable", null, false);
				Message(b, "OnDestroy", null, false);
			}
			if (b != null) coroutines.RemoveAll(c => c.owner == b);
			comp.destroyed = true;
			comp.gameObject.components.Remove(comp);
		}

		// ---- scenes ----

		internal static void QueueLoad(string name) { pendingScene = name; }

		/// <summary>Loads a scene at once: every object not kept on load goes, then the scene's builder runs.</summary>
		public static void LoadNow(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keepOnLoad && !g.destroyed).ToList()) DestroyNow(g);
			pendingDestroy.RemoveAll(d => d.Key.destroyed);
			Application.loadedLevelName = name;
			Time.LevelLoaded();
			build();
			// what the scene's Awakes destroyed is gone before its first frame
			DueDestroys();
		}
	}
}
