/*
 * The phone the game runs on, driven by commands: it runs the frames, feeds in touches and keys,
 * sends the app to the background and back, and prints what the screen shows.
 *   wait S          run S seconds of frames
 *   tap X Y         a touch at screen point (X, Y): Began for a frame, then Ended
 *   drag NAME X Y   press on the UI object NAME, move the touch to (X, Y), release there
 *   click NAME      press and release the active object NAME (the rest of the line, spaces and all, as
 *                   SetElement names a level row "Garden - 10"): pointer handlers, then its Button or Toggle
 *   key NAME        a key (Escape is the back key) for one frame
 *   pause / resume  the app goes to the background and comes back
 *   show            the scene, its texts and labels, the insects and the bonuses
 *   quit
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Device
{
	public bool Quit { get { return quit || Engine.quitRequested; } }
	bool quit;

	/// <summary>A fresh start of the app on the data folder, with the random numbers seeded.</summary>
	public static Device Boot(int seed, string data)
	{
		Engine.Reset();
		// a new app reads its strings again, in the phone's language
		typeof(TextManager).GetField("_translate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Scenes.Register();
		UnityEngine.Random.InitState(seed);
		Application.persistentDataPath = data;
		PlayerPrefs.Reload();
		Engine.LoadNow("Loading");
		return new Device();
	}

	public void Run(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		try
		{
			switch (w[0])
			{
				case "wait": Wait(F(w[1])); break;
				case "tap": Tap(new Vector2(F(w[1]), F(w[2]))); break;
				case "drag": Drag(w[1], new Vector2(F(w[2]), F(w[3]))); break;
				case "click": Click(w.Length > 2 ? string.Join(" ", w, 1, w.Length - 1) : w[1]); break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Frame(); break;
				case "pause": Engine.ApplicationPause(true); Frame(); break;
				case "resume": Engine.ApplicationPause(false); Frame(); break;
				case "show": Show(); break;
				case "quit": quit = true; break;
				default: Console.WriteLine("error: unknown command " + w[0]); break;
			}
		}
		catch (HostError e) { Console.WriteLine("error: " + e.Message); }
		catch (IndexOutOfRangeException) { Console.WriteLine("error: missing argument in: " + line); }
		catch (FormatException) { Console.WriteLine("error: bad number in: " + line); }
		catch (ArgumentException) { Console.WriteLine("error: bad argument in: " + line); }
	}

	class HostError : Exception { public HostError(string m) : base(m) { } }

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	void Frame()
	{
		if (!Quit) Engine.Step();
	}

	public void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Engine.FrameStep) && !Quit; i++) Frame();
	}

	static Touch T(Vector2 p, TouchPhase phase) { return new Touch { fingerId = 0, position = p, phase = phase, tapCount = 1 }; }

	static void Over(GameObject g) { if (EventSystem.current != null) EventSystem.current.pointerOver = g; }

	void Tap(Vector2 p)
	{
		Over(null);
		Input.SetTouches(T(p, TouchPhase.Began)); Frame();
		Input.SetTouches(T(p, TouchPhase.Ended)); Frame();
		Input.SetTouches();
	}

	static GameObject Find(string name)
	{
		// a disabled canvas shows nothing and takes no touch
		GameObject g = Engine.AllObjects().FirstOrDefault(o => o.activeInHierarchy && o.name == name && o.GetComponentsInParent<Canvas>().All(c => c.enabled));
		if (g == null) throw new HostError("no active object " + name);
		return g;
	}

	/// <summary>The screen point of an object: a UI object on an overlay canvas stands in pixels, the rest in the camera's world.</summary>
	public static Vector2 ScreenPoint(GameObject g)
	{
		Canvas c = g.GetComponentInParent<Canvas>();
		if (c != null && c.renderMode == RenderMode.ScreenSpaceOverlay || Camera.main == null) return g.transform.position;
		return Camera.main.WorldToScreenPoint(g.transform.position);
	}

	static PointerEventData Pointer(Vector2 p, GameObject g) { return new PointerEventData(EventSystem.current) { position = p, pressPosition = p, pointerPress = g }; }

	void Drag(string name, Vector2 to)
	{
		GameObject g = Find(name);
		Vector2 from = ScreenPoint(g);
		Over(g);
		Input.SetTouches(T(from, TouchPhase.Began));
		foreach (IPointerDownHandler h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(Pointer(from, g));
		Frame();
		Over(null);
		Input.SetTouches(T(to, TouchPhase.Moved)); Frame();
		Input.SetTouches(T(to, TouchPhase.Ended));
		foreach (IPointerUpHandler h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(Pointer(to, g));
		Frame();
		Input.SetTouches();
	}

	void Click(string name)
	{
		GameObject g = Find(name);
		Vector2 p = ScreenPoint(g);
		Over(g);
		Input.SetTouches(T(p, TouchPhase.Began));
		foreach (IPointerDownHandler h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(Pointer(p, g));
		foreach (IPointerUpHandler h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(Pointer(p, g));
		Button b = g.GetComponent<Button>();
		Toggle t = g.GetComponent<Toggle>();
		if (b != null && b.IsInteractable()) b.onClick.Invoke();
		if (t != null && t.IsInteractable()) t.isOn = !t.isOn;
		Frame();
		Input.SetTouches(T(p, TouchPhase.Ended)); Frame();
		Input.SetTouches();
		Over(null);
	}

	static string P(Vector2 p) { return Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y); }

	public void Show()
	{
		Console.WriteLine("== " + Application.loadedLevelName + " t=" + Time.timeSinceLevelLoad.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (GameObject root in Engine.AllObjects().Where(o => o.transform.parent == null && o.activeInHierarchy))
			foreach (Component c in root.GetComponentsInChildren<Component>())
			{
				Text text = c as Text;
				if (text != null && text.enabled && text.GetComponentsInParent<Canvas>().All(x => x.enabled)) Console.WriteLine(text.name + ": " + text.text);
				Insect insect = c as Insect;
				if (insect != null && insect.enabled && !insect.dead) Console.WriteLine("insect " + insect.type + " " + insect.pattern + " at " + P(ScreenPoint(insect.gameObject)));
				Bonus bonus = c as Bonus;
				if (bonus != null && bonus.enabled) Console.WriteLine("bonus " + bonus.type + " at " + P(ScreenPoint(bonus.gameObject)));
			}
		foreach (string label in GUI.labels) Console.WriteLine(label);
	}
}
