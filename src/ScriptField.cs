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
	T t;
	public T f
	{
		get
		{
			if (!initialized)
			{
				initialized = true;
				var c = mb.GetComponent (ty);
				t = (T)c.GetType ().GetField (field).GetValue (c);
			}
			return t;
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
