/*
 * An int preference stored in PlayerPrefs or SecurePrefs: it is read from storage on first access
 * and then cached, and each real change is written, saved and announced to onchange listeners.
 */
using UnityEngine;

[System.Serializable]
public class PlayerPreference : PlayerPreferenceRoot
{
	public string key;
	public int defaultValue = 0;
	private bool initialized = false;
	private int val_;
	public bool crypt;
    /// <summary>
    /// Starts with an empty handler so raising the event needs no null check.
    /// </summary>
    public event System.Action<int> onchange = (int value) => { };
    public override void addOnChange(System.Action callback) { onchange += (int value) => { callback.Invoke(); }; }
	#region property
	public int val {
		get {
			if (!initialized) {
				val_ = GetInt(crypt, key, defaultValue);
				initialized = true;
			}
			return val_;
		}
		set {
			// Before the first read, a set always writes, even if storage already holds the same
			// value.
			if (initialized && val_ == value)
				return;
			val_ = value;
			initialized = true;
			SetInt(crypt, key, val_);
            Save(crypt);
            onchange(val_);
		}
	}
	#endregion
}
