/*
 * What the scene builders share. A builder makes its objects inactive, fills them, and activates
 * them at the end, so that Awake sees their data as it sees what Unity's loader has read. Fill then
 * gives each still-unset engine reference of a script a blank object named after its field, and
 * each string, array, list or [Serializable] field the empty value Unity's serializer would give.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
	/// <summary>A new object under parent (a new inactive root without one), with its components.</summary>
	public static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		GameObject g = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray());
		if (parent == null) g.SetActive(false);
		else g.transform.SetParent(parent, false);
		foreach (Type t in components) if (t != typeof(RectTransform)) g.AddComponent(t);
		return g;
	}

	public static T Add<T>(string name, Transform parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>A UI object at (x, y) in its parent's rect, w by h.</summary>
	public static GameObject Ui(string name, Transform parent, float x, float y, float w, float h, params Type[] components)
	{
		GameObject g = Obj(name, parent, typeof(RectTransform));
		RectTransform r = (RectTransform)g.transform;
		r.sizeDelta = new Vector2(w, h);
		r.localPosition = new Vector3(x, y, 0);
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}

	/// <summary>A screen canvas: an overlay in pixels, or laid in the camera's world at scale (1 / pixels a unit).</summary>
	public static Canvas Canvas(string name, Transform parent, bool overlay, float scale = 1)
	{
		GameObject g = Obj(name, parent, typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
		Canvas c = g.GetComponent<Canvas>();
		c.renderMode = overlay ? RenderMode.ScreenSpaceOverlay : RenderMode.ScreenSpaceCamera;
		RectTransform r = (RectTransform)g.transform;
		r.sizeDelta = Vector2.zero;
		r.anchorMin = Vector2.zero;
		r.anchorMax = Vector2.one;
		r.localPosition = overlay ? new Vector3(Screen.width / 2f, Screen.height / 2f, 0) : Vector3.zero;
		r.localScale = Vector3.one * scale;
		return c;
	}

	/// <summary>An image at (x, y), w by h.</summary>
	public static Image Img(string name, Transform parent, float x, float y, float w, float h)
	{
		return Ui(name, parent, x, y, w, h, typeof(Image)).GetComponent<Image>();
	}

	public static Text Text(string name, Transform parent, string text = "")
	{
		return Label(name, parent, 0, 0, 200, 50, text);
	}

	/// <summary>A text at (x, y), w by h.</summary>
	public static Text Label(string name, Transform parent, float x, float y, float w, float h, string text = "")
	{
		Text t = Ui(name, parent, x, y, w, h).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick = null)
	{
		return Btn(name, parent, 0, 0, 160, 80, onClick);
	}

	/// <summary>A button at (x, y), w by h, whose click calls the action, as a scene's onClick holds it.</summary>
	public static Button Btn(string name, Transform parent, float x, float y, float w, float h, UnityEngine.Events.UnityAction onClick)
	{
		Button b = Ui(name, parent, x, y, w, h, typeof(Image)).AddComponent<Button>();
		b.targetGraphic = b.GetComponent<Image>();
		if (onClick != null) b.onClick.persistentCalls.Add(onClick);
		return b;
	}

	/// <summary>Makes a built tree a prefab, filled as a scene object is, its root active as a saved prefab's (Obj holds a new root inactive only for the scene's activation).</summary>
	public static GameObject Prefab(GameObject root)
	{
		Fill(root);
		Engine.MakeAsset(root);
		root.SetActive(true);
		return root;
	}

	/// <summary>Fills the trees, then activates the roots in order.</summary>
	public static void Activate(params GameObject[] roots)
	{
		foreach (GameObject g in roots) Fill(g);
		foreach (GameObject g in roots) g.SetActive(true);
	}

	// ---- the serializer's empty values ----

	static bool IsEngine(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

	public static void Fill(GameObject root)
	{
		foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(true))
			if (!IsEngine(b.GetType())) FillFields(b, b.transform, new HashSet<object>());
	}

	static IEnumerable<FieldInfo> Fields(Type t)
	{
		for (Type x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(object); x = x.BaseType)
			foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
					yield return f;
	}

	static void FillFields(object o, Transform owner, HashSet<object> seen)
	{
		if (!seen.Add(o)) return;
		foreach (FieldInfo f in Fields(o.GetType()))
		{
			object v = f.GetValue(o);
			if (v == null)
			{
				v = Blank(f.FieldType, f.Name, owner);
				if (v != null) f.SetValue(o, v);
			}
			if (v != null) FillValue(v, owner, seen);
		}
	}

	static void FillValue(object v, Transform owner, HashSet<object> seen)
	{
		Type t = v.GetType();
		if (v is UnityEngine.Object || t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return;
		if (v is IList && (t.IsArray || t.IsGenericType))
		{
			foreach (object e in (IList)v) if (e != null) FillValue(e, owner, seen);
			return;
		}
		if (!t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable)) FillFields(v, owner, seen);
	}

	static object Blank(Type t, string name, Transform owner)
	{
		if (t == typeof(string)) return "";
		if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
		if (t == typeof(GameObject)) return Obj(name, owner);
		if (typeof(Transform).IsAssignableFrom(t)) return Obj(name, owner, t == typeof(RectTransform) ? new[] { t } : new Type[0]).transform;
		if (typeof(Component).IsAssignableFrom(t)) return !t.IsAbstract && (IsEngine(t) || t == typeof(GEAnim)) ? Obj(name, owner, t).GetComponent(t) : null;
		if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
		if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return t.IsAbstract ? null : Named((UnityEngine.Object)Activator.CreateInstance(t, true), name);
		if (!t.IsValueType && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null && !typeof(IEnumerable).IsAssignableFrom(t))
			return Activator.CreateInstance(t, true);
		return null;
	}

	static UnityEngine.Object Named(UnityEngine.Object o, string name) { o.name = name; return o; }
}
