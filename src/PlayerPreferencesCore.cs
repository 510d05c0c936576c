/*
 * Persists typed player settings under string keys through the storage helpers inherited from
 * PlayerPreferenceRoot, with crypt choosing which store each call uses. The single-value wrappers
 * (string, DateTime, enum) load their value lazily on first read and cache it, and their setters
 * update the cache, write, call Save and then raise onchange. The indexed and map wrappers keep no
 * cache: each read goes to storage, and each write saves and raises onchange. Every type lets
 * addOnChange attach a parameterless Action, so a caller can listen to any preference without
 * knowing its value type.
 */
using UnityEngine;
using System;
using AndroidPlugin;
using Debug = UnityEngine.Debug;

using InAppType = PluginProps.InAppType;
using AdType = PluginProps.AdType;

using Ionic.Zlib;

[System.Serializable]
public class PlayerPreferenceString : PlayerPreferenceRoot
{
	public string key;
	public string defaultValue;
	bool initialized;
	string val_;
	public bool crypt;

	/// <summary>
	/// Starts with an empty handler so the setter can raise the event without a null check;
	/// addOnChange wraps the Action to fit the string signature.
	/// </summary>
	public event System.Action<string> onchange = (i)=>{};
	public override void addOnChange (Action a)	{
		onchange += (i)=>{a();};
	}
	
	public string val {
		get{
			if (!initialized) {
				// The first read loads from storage, falling back to defaultValue when the key is
				// absent; later reads return the cached copy without touching storage.
				val_ = GetString (crypt, key, defaultValue);
				initialized = true;
			}
			return val_;
		}
		set{
			// Assigning the value already cached skips the write, Save and onchange; before the
			// first read or write nothing is cached, so the assignment always goes through.
			if (initialized && val_.Equals (value))
				return;
			val_ = value;
			initialized = true;

			SetString (crypt, key, val_);
			Save (crypt);
			onchange (val_);
		}
	}
}
[System.Serializable]
public class PlayerPreferenceDateTime : PlayerPreferenceRoot
{
	public string key;
	public SerDateTime defaultValue;
	bool initialized;
	SerDateTime val_;
	public bool crypt;
	
	public event System.Action<DateTime> onchange = (i)=>{};
	public override void addOnChange (Action a)	{
		onchange += (i)=>{a();};
	}
	public DateTime val {
		get {
			if (!initialized) {
				if (val_ == null)
					val_ = new SerDateTime ();
				
				// A DateTime is stored as two ints under key + ".i1" and key + ".i2"; only the .i1
				// key is checked, and when it is missing the default's d is used.
				if (HasKey (crypt, key + ".i1")) {
					val_.i1 = GetInt (crypt, key + ".i1", 0);
					val_.i2 = GetInt (crypt, key + ".i2", 0);
				} else {
					val_.d = defaultValue.d;
				}
				initialized = true;
			}
			return val_.d;
		}
		set {
			if (val_ == null)
				val_ = new SerDateTime ();
			// d is assigned first and i1 and i2 are then read back for storage, so the stored pair
			// is whatever SerDateTime exposes for this DateTime; an unchanged value still writes,
			// saves and raises onchange.
			val_.d = value;
			initialized = true;			

			SetInt (crypt, key + ".i1", val_.i1);
			SetInt (crypt, key + ".i2", val_.i2);

			Save (crypt);
			onchange (val_.d);
		}
	}
}
public abstract class PlayerPreferenceEnumRoot : PlayerPreferenceRoot{}
[System.Serializable]
public class PlayerPreferenceEnum<E> : PlayerPreferenceEnumRoot 
{
	public string key;
	public string defaultValue;
	bool initialized;
	E val_;
	public bool crypt;
	
	public delegate void Edelegate (E e);
	Edelegate onchange_;
	/// <summary>
	/// Custom accessors keep the handlers in onchange_ so the setter can test it for null; removing
	/// a handler throws UnityException, so handlers can only be added.
	/// </summary>
	public event Edelegate onchange {
		add	{
			if (onchange_ == null)	{
				onchange_ = value;
			} else { 
				onchange_ = (Edelegate)Delegate.Combine (onchange_, value);	
			}
		}
		remove {
			throw new UnityException("cannot remove delegates");
		}
	}
	public override void addOnChange (Action a)	{
		onchange_ = (Edelegate)Delegate.Combine (onchange_, 
		              								new Edelegate((i)=>{a();})
							                		);
	}
	public E val {
		get {
			if (!initialized) {
				// defaultValue holds an enum member name that is parsed and converted to its int
				// value as the fallback; the stored int is then turned back into E.
				val_ = (E) Enum.ToObject (typeof(E),
					GetInt (crypt, key, Convert.ToInt32 (Enum.Parse (typeof(E), defaultValue))));
				initialized = true;
			}
			return val_;
		}
		set {
			val_ = value;
			initialized = true;
			SetInt (crypt, key, Convert.ToInt32 (val_));
			Save (crypt);
			if (onchange_ != null) onchange_ (val_);
		}
	}
}
public abstract class PlayerPreferenceArrayRoot : PlayerPreferenceRoot{}
[System.Serializable]
public class PlayerPreferenceArrayInt : PlayerPreferenceArrayRoot 
{
	public string key;
	public int defaultValue;
	public bool crypt;
	
	public event System.Action<int, int> onchange = (index, val)=>{};
	/// <summary>
	/// Element keys append the index in brackets, e.g. key "score" and index 3 give "score[3]"; the
	/// other indexed and map types use the same scheme.
	/// </summary>
	string key_ (int index){ return key + "[" + index + "]"; }
	public int this [int index] {
		get{ return GetInt (crypt, key_ (index), defaultValue); }
		set{ SetInt (crypt, key_ (index), value); Save (crypt); onchange (index, value);} }
	public override void addOnChange (Action a)	{
		onchange += (i,j)=>{a();};
	}
}
[System.Serializable]
public class PlayerPreferenceArrayString : PlayerPreferenceArrayRoot 
{
	public string key;
	public string defaultValue;
	public bool crypt;
	public event System.Action<int, string> onchange = (index, val)=>{};
	string key_ (int index){ return key + "[" + index + "]"; }
	public string this [int index] {
			get { return GetString (crypt, key_ (index), defaultValue); }
			set{ SetString (crypt, key_ (index), value); Save (crypt); onchange (index, value);} }
	public override void addOnChange (Action a)	{
		onchange += (i,j)=>{a();};
	}
}
[System.Serializable]
public class PlayerPreferenceArrayBool : PlayerPreferenceArrayRoot 
{
	public string key;
	public bool defaultValue;
	public bool crypt;
	public event System.Action<int, bool> onchange = (index, val)=>{};
	string key_ (int index){ return key + "[" + index + "]"; }
	public bool this [int index] {
			get { return GetInt (crypt, key_ (index), defaultValue?1:0) == 1; }
			set{ SetInt (crypt, key_ (index), value?1:0); Save (crypt); onchange (index, value);} }
	public override void addOnChange (Action a)	{
		onchange += (i,j)=>{a();};
	}
}
[System.Serializable]
public class PlayerPreferenceArrayDateTime : PlayerPreferenceArrayRoot 
{
	public string key;
	public SerDateTime defaultValue;
	public bool crypt;
	public event System.Action<DateTime> onchange = (i)=>{};
	public override void addOnChange (Action a)	{
		onchange += (i)=>{a();};
	}
	string key_ (int index){ return key + "[" + index + "]"; }
	public DateTime this [int index] {
		get {
			var val_ = new SerDateTime ();
				
				// Each element uses the same two-int scheme as PlayerPreferenceDateTime, with
				// ".i1" and ".i2" appended to the bracketed key.
				if (HasKey (crypt, key_ (index) + ".i1")) {
					val_.i1 = GetInt (crypt, key_ (index)  + ".i1", 0);
					val_.i2 = GetInt (crypt, key_ (index)  + ".i2", 0);
				} else {
					val_.d = defaultValue.d;
				}
			return val_.d;
		}
		set {
			var val_ = new SerDateTime ();
			val_.d = value;

			SetInt (crypt, key_ (index) + ".i1", val_.i1);
			SetInt (crypt, key_ (index)  + ".i2", val_.i2);

			Save (crypt);
			onchange (val_.d);
		}
	}
}
public abstract class PlayerPreferenceStringMapRoot : PlayerPreferenceRoot
{}
[System.Serializable]
public abstract class PlayerPreferenceStringMap<T> : PlayerPreferenceStringMapRoot
{
	public string key;
	public string defaultValue;
	public bool crypt;
	public event System.Action<string, T> onchange = (index, val)=>{};

	string key_ (string index){ return key + "[" + index + "]"; }
	/// <summary>
	/// Get runs unSer on the stored string, or on defaultValue when the key is missing, so
	/// defaultValue must be text that unSer accepts.
	/// </summary>
	public abstract string ser(T t);
	public abstract T unSer(string s);

	public T Get (string index){ return unSer(GetString (crypt, key_ (index), defaultValue)); }
	public void Set(string index, T val){ SetString (crypt, key_ (index), ser(val)); Save (crypt); onchange (index, val);}

	public override void addOnChange (Action a)	{
		onchange += (i,j)=>{a();};
	}
}
[System.Serializable]
public class PlayerPreferenceStringMapOfInt : PlayerPreferenceStringMap<int>
{
	public override string ser (int t) { return t.ToString (); }
	public override int unSer (string s) { return int.Parse(s); }
		
	public int this [string index] {
		get {
			return Get (index);
		}
		set {
			Set (index, value);
		}
	}
}
[System.Serializable]
public class PlayerPreferenceStringMapOfBool : PlayerPreferenceStringMap<bool>
{
	/// <summary>
	/// true is stored as "t" and false as an empty string; on reading, any non-empty string counts
	/// as true.
	/// </summary>
	public override string ser (bool t) { return t?"t":String.Empty; }
	public override bool unSer (string s) { return s != string.Empty; }
	public bool this [string index] {
		get {
			return Get (index);
		}
		set {
			Set (index, value);
		}
	}
}
[System.Serializable]
public class PlayerPreferenceStringMapOfString : PlayerPreferenceStringMap<string>
{
	public override string ser (string t) { return t; }
	public override string unSer (string s) { return s; }
	public string this [string index] {
		get {
			return Get (index);
		}
		set {
			Set (index, value);
		}
	}
}
[System.Serializable]
public class PlayerPreferenceStringMapOfDateTime : PlayerPreferenceStringMap<DateTime>
{
	public override string ser(DateTime t) => t.ToBinary().ToString();
	/// <summary>
	/// Values are stored as the decimal text of DateTime.ToBinary; text that makes long.Parse throw
	/// FormatException yields the current local time instead of an error.
	/// </summary>
	public override DateTime unSer(string s) {
		try {
			return DateTime.FromBinary(long.Parse(s));
		} catch (FormatException) {
			return DateTime.Now;
		}
	}
	public DateTime this [string index] {
		get {
			return Get (index);
		}
		set {
			Set (index, value);
		}
	}
}
