// Stand-in for Unity's Instantiate (UnityEngine): copies a whole object tree as Unity's serializer would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation, bool worldPositionStays = false)
		{
			// Only game objects and components can be copied here; Unity's Instantiate also copies
			// other objects, such as a material, where this cast throws.
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, map);
			foreach (KeyValuePair<object, object> p in map.ToList()) if (p.Key is Component) CopyFields(p.Key, p.Value, map);
			copy.name = src.name + "(Clone)";
			if (parent != null) { copy.transform.m_Parent = parent; parent.children.Add(copy.transform); }
			if (placed) { copy.transform.position = position; copy.transform.rotation = rotation; }
			else if (parent != null && worldPositionStays) { copy.transform.position = src.transform.position; copy.transform.rotation = src.transform.rotation; }
			if (copy.activeInHierarchy) Engine.Activated(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(true) { name = src.name, tag = src.tag, layer = src.layer, m_active = src.activeSelf };
			map[src] = g;
			foreach (Component c in src.components)
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				Engine.Track(n);
				map[c] = n;
			}
			Engine.Register(g);
			foreach (Transform child in src.transform.children)
			{
				GameObject cg = CopyTree(child.gameObject, map);
				cg.transform.m_Parent = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		static bool Engine_(Type t) { return t.Assembly == typeof(Object).Assembly; }

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (Type x = t; x != null && x != typeof(object); x = x.BaseType)
				foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly && !Engine_(x)) continue;
					if (Engine_(x) || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
				}
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				object v = Value(f.GetValue(from), map);
				if (v != Skip) f.SetValue(to, v);
			}
		}

		// what Unity's serializer does not keep: the copy keeps its fresh value
		static readonly object Skip = new object();

		static object Value(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			Type t = v.GetType();
			if (v is Object || t.IsPrimitive || t.IsEnum || v is string || v is Type) return v;
			// Delegates are kept, and are rebound to the copied target when there is one; Unity's
			// serializer keeps no delegate fields, so there the copy keeps its fresh value.
			if (v is Delegate)
			{
				Delegate d = (Delegate)v;
				if (d.Target != null && map.TryGetValue(d.Target, out m)) return Delegate.CreateDelegate(t, m, d.Method);
				return v;
			}
			if (t.IsArray)
			{
				Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = Value(a.GetValue(i), map); if (e != Skip) r.SetValue(e, i); }
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)v, r = (IList)Activator.CreateInstance(t);
				foreach (object o in l) { object e = Value(o, map); r.Add(e == Skip ? null : e); }
				return r;
			}
			if (t.IsValueType && t.Namespace == "UnityEngine") return v;
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable))
			{
				object r = t.IsValueType ? v : Activator.CreateInstance(t, true);
				CopyFields(v, r, map);
				return r;
			}
			return Skip;
		}
	}
}
