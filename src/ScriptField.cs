/*
 * Holds an inspector-set reference to a public field of a component: on the first read, f looks up
 * component ty on mb, reads field by reflection, casts it to T and caches it for later reads. The
 * empty subclasses fix T so Unity can serialize each kind.
 */
using UnityEngine;

[System.Serializable]
public abstract class ScriptFieldRoot
{
	public GameObject mb;
	public string ty;
	public string field;
}
[System.Serializable]
public class ScriptField<T> : ScriptFieldRoot
{
	bool initialized;
	T cachedValue;
	public T f
	{
		get
		{
			if (!initialized)
			{
				initialized = true;
				var component = mb.GetComponent (ty);
				cachedValue = (T)component.GetType ().GetField (field).GetValue (component);
			}
			return cachedValue;
		}
	}
}
[System.Serializable]
public class ScriptFieldPlayerPreferenceRoot : ScriptField<PlayerPreferenceRoot>
{}
[System.Serializable]
public class ScriptFieldPlayerPreferenceBool : ScriptField<PlayerPreferenceBool>
{}
[System.Serializable]
public class ScriptFieldPlayerPreference : ScriptField<PlayerPreference>
{}
[System.Serializable]
public class ScriptFieldPlayerPreferenceDateTime : ScriptField<PlayerPreferenceDateTime>
{}
