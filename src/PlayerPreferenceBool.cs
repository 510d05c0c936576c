/*
 * Bool version of PlayerPreference that stores 1 or 0 as an int; it loads lazily, writes only on
 * change and notifies onchange listeners.
 */
using UnityEngine;

[System.Serializable]
public class PlayerPreferenceBool : PlayerPreferenceRoot
{
	public string key;
    public bool defaultValue = false;
	private bool initialized = false;
	private bool val_;
	public bool crypt;
    /// <summary>
    /// Starts with an empty handler so raising the event needs no null check.
    /// </summary>
    public event System.Action<bool> onchange = (bool value) => { };
    public override void addOnChange(System.Action callback) { onchange += (bool value) => { callback.Invoke(); }; }
	#region property
	public bool val {
		get {
			if (!initialized) {
				// Any stored value other than 1 reads as false.
				val_ = GetInt(crypt, key, (defaultValue? 1 : 0)) == 1;
				initialized = true;
			}
			return val_;
		}
		set {
			if (initialized && val_ == value)
				return;
			val_ = value;
			initialized = true;
			SetInt(crypt, key, val_ ? 1 : 0);
			Save(crypt);
            onchange(val_);
		}
	}
	#endregion
}
