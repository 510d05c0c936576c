/*
 * Shared storage helpers for preference wrappers: each call uses SecurePrefs when crypt is true
 * and Unity PlayerPrefs otherwise. Subclasses expose a parameterless change hook through
 * addOnChange, which Cloud uses to detect changes.
 */
using UnityEngine;

[System.Serializable]
public abstract class PlayerPreferenceRoot
{
    public abstract void addOnChange(System.Action callback);
    public static int GetInt(bool crypt, string key, int defaultValue) { return (crypt? SecurePrefs.GetInt(key, defaultValue) : PlayerPrefs.GetInt(key, defaultValue)); }
    public static void SetInt(bool crypt, string key, int value) { if (crypt) SecurePrefs.SetInt(key, value); else PlayerPrefs.SetInt(key, value); }
    public static string GetString(bool crypt, string key, string defaultValue) { return (crypt ? SecurePrefs.GetString(key, defaultValue) : PlayerPrefs.GetString(key, defaultValue)); }
    public static void SetString(bool crypt, string key, string value) { if(crypt) SecurePrefs.SetString(key, value); else PlayerPrefs.SetString(key, value); }
    /// <summary>
    /// Only PlayerPrefs is flushed; when crypt is set, this call does nothing.
    /// </summary>
    public static void Save(bool crypt) { if(!crypt) PlayerPrefs.Save(); }
    public static bool HasKey(bool crypt, string key) { return (crypt ? SecurePrefs.HasKey(key) : PlayerPrefs.HasKey(key)); }
}
