/*
 * Keeps a set of registered game values in sync with one cloud save slot (state key 0) through
 * AndroidPlugin.GameServices. In play mode, Start gathers every configured entry into datas under
 * a prefixed string key and hooks each entry's change event to datachanged. A change marks an
 * upload as pending, and LateUpdate sends the whole serialized set once five seconds pass without
 * another change. Incoming blobs come from a load after sign-in, a conflict or DataCloud, and go
 * through the data setter, which merges each known entry into its local value using that entry's
 * own resolver.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class Cloud : MonoBehaviour{

	/// <summary>
	/// Start builds the key suffix from its mb name and field, and registers its f as the entry.
	/// </summary>
	[System.Serializable]       public class DataProvider : ScriptField<Data> { }

    public List<PlayerPreferenceBoolData> preferencesBool;
    public List<PlayerPreferenceIntData> preferencesInt;

    public List<PlayerPreferenceDateTimeData> preferencesDateTime;

    public List<DataBehaviour> dataBehaviour;
    public List<DataProvider> dataProviders;

    public DataVersion version;

    public Dictionary<string, Data> datas;

    static Cloud instance;
    public static Cloud I
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(Cloud)) as Cloud;
            }
            return instance;
        }
    }

    /// <summary>
    /// Last sign-in state seen by LateUpdate; only a change from false to true triggers a load.
    /// </summary>
    bool isSignedIn = false;
    /// <summary>
    /// Time.time of the latest change; it starts at 0, so the five-second wait is first measured
    /// from startup.
    /// </summary>
    float lastChange;
    bool cloudToSend;
    #region life
    void Awake()
    {
        if (I != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        // ExecuteInEditMode also runs Start in the editor, where nothing is registered and datas
        // stays null.
        if (Application.isPlaying)
        {
            datas = new Dictionary<string, Data>();
            datas.Add("Version", version);
            // Dictionary.Add throws on a repeated key, so two behaviours on GameObjects with the
            // same name, or two entries for the same object and field, stop Start here.
            foreach (var db in dataBehaviour) datas.Add("DataBehaviour/" + db.gameObject.name, db);
            foreach (var dp in dataProviders) datas.Add("DataProvider/" + dp.mb.name + "/" + dp.field, dp.f);
            foreach (var pdp in preferencesBool) datas.Add("PlayerPreferenceBoolData/" + pdp.pref.mb.name + "/" + pdp.pref.field, pdp);
            foreach (var pdp in preferencesInt) datas.Add("PlayerPreferenceIntData/" + pdp.pref.mb.name + "/" + pdp.pref.field, pdp);
            foreach (var pdp in preferencesDateTime) datas.Add("PlayerPreferenceDateTimeData/" + pdp.pref.mb.name + "/" + pdp.pref.field, pdp);
            // Every entry gets the same callback; DataVersion ignores it, so the version alone
            // never queues an upload.
            foreach (var pair in datas) { Debug.Log("key : " + pair.Key); pair.Value.register_onchange(datachanged); }
        }
 	}
    #endregion
    #region struct
    /// <summary>
    /// Lets a scene component act as a synced entry, keyed by its GameObject's name.
    /// </summary>
    public abstract class DataBehaviour : MonoBehaviour, Data
    {
        public abstract int length();
        public abstract void fill(byte[] data, int start);
        public abstract void sync(byte[] data, int start);
        public abstract void register_onchange(Action onchange);
    }
    [System.Serializable]
    public class DataVersion : Data
    {
        public int version_app = 0;
        public int version_cloud = 1;
        public int length() { return 8; }
        /// <summary>
        /// Writes 8 bytes, cloud version first and then app version, each in the host's byte order;
        /// sync reads nothing, so stored versions are never applied locally.
        /// </summary>
        public void fill(byte[] data, int start) { byte[] bytes = BitConverter.GetBytes(version_cloud); foreach (byte c in bytes) data[start++] = c; bytes = BitConverter.GetBytes(version_app); foreach (byte c in bytes) data[start++] = c; }
        public void sync(byte[] data, int start) { }
        public void register_onchange(Action onchange) { }
    }

    [System.Serializable]
    public class PlayerPreferenceBoolData : Data
    {
        public enum resolver { resolveOr, resolveAnd }

        public ScriptFieldPlayerPreferenceBool pref;
        public resolver solve;
        public int length() { return 1; }
        /// <summary>
        /// One byte, 1 for true; on sync any byte other than 1 counts as false.
        /// </summary>
        public void fill(byte[] buffer, int index){ buffer[index] = pref.f.val ? (byte)1 : (byte)0; }
        public void sync(byte[] buffer, int index){
            switch (solve)
            {
                // Example: local false and cloud byte 1 gives false under And and true under Or; a
                // changed val fires its event and queues another upload.
                case resolver.resolveAnd: pref.f.val = pref.f.val && (buffer[index] == 1); break;
                case resolver.resolveOr: pref.f.val = pref.f.val || (buffer[index] == 1); break;
            }
        }
        public void register_onchange(Action onchange) { pref.f.addOnChange(onchange); }
    }

    [System.Serializable]
    public class PlayerPreferenceIntData : Data
    {
        public enum resolver { resolveLarger, resolveSmaller }

        public ScriptFieldPlayerPreference pref;
        public resolver solve;
        public int length() { return 4; }
        /// <summary>
        /// Four bytes in BitConverter's byte order, read back with ToInt32 at the same offset.
        /// </summary>
        public void fill(byte[] buffer, int index){ byte[] data = BitConverter.GetBytes(pref.f.val); foreach (byte c in data) buffer[index++] = c; }
        public void sync(byte[] buffer, int index){
            int cloudValue = BitConverter.ToInt32(buffer, index);
            switch (solve)
            {
                // Example: local 3, cloud 5, resolveLarger stores 5; since the value changed,
                // Cloud is marked to upload again.
                case resolver.resolveLarger: pref.f.val = Mathf.Max(pref.f.val, cloudValue); break;
                case resolver.resolveSmaller: pref.f.val = Mathf.Min(pref.f.val, cloudValue); break;
            }
        }
        public void register_onchange(Action onchange) { pref.f.addOnChange(onchange); }
    }
    [System.Serializable]
    public class PlayerPreferenceDateTimeData : Data
    {
        public enum resolver { resolveLarger, resolveSmaller }

        public ScriptFieldPlayerPreferenceDateTime pref;
        public resolver solve;
        public int length() { return 8; }
        /// <summary>
        /// ToBinary keeps the DateTime kind in the 8 bytes, so FromBinary in sync restores it.
        /// </summary>
        public void fill(byte[] buffer, int index){ byte[] data = BitConverter.GetBytes(pref.f.val.ToBinary()); foreach (byte c in data) buffer[index++] = c; }
        public void sync(byte[] buffer, int index){
            DateTime cloudValue = DateTime.FromBinary(BitConverter.ToInt64(buffer, index));
            switch (solve)
            {
                // Larger keeps the later instant and Smaller the earlier; when both are equal, the
                // local value stays.
                case resolver.resolveLarger: pref.f.val = (DateTime.Compare(pref.f.val, cloudValue) < 0) ? cloudValue : pref.f.val; break;
                case resolver.resolveSmaller: pref.f.val = (DateTime.Compare(pref.f.val, cloudValue) < 0) ? pref.f.val : cloudValue; break;
            }
        }
        public void register_onchange(Action onchange) { pref.f.addOnChange(onchange); }
    }

    /// <summary>
    /// length must equal the byte count fill writes at start and sync reads from start;
    /// register_onchange must call back on every change so the value gets uploaded.
    /// </summary>
    public interface Data
    {
        int length();
        void fill(byte[] data, int start);
        void sync(byte[] data, int start);
        void register_onchange(Action onchange);
    }
    #endregion

    #region data
    /// <summary>
    /// Per entry: 4-byte key length, the key with each char cut to its low byte, 4-byte value
    /// length, then the value bytes. Reading builds a fresh buffer, and assigning merges into local
    /// values.
    /// </summary>
    byte[] data
    {
        get
        {
            int totalLength = 0;
            // Example: key Version (7 chars) with an 8-byte value takes 4 + 7 + 4 + 8 = 23 bytes.
            foreach (var p in datas) totalLength += p.Value.length() + 8 + p.Key.Length;
            byte[] buffer = new byte[totalLength];
            int index = 0;
            // The order follows dictionary enumeration; the setter looks entries up by key, so
            // order does not matter to it.
            foreach (var p in datas)
            {
                fillInt(p.Key.Length, buffer, index);
                index += 4;
                for (int i = 0; i < p.Key.Length; ++i) buffer[index++] = (byte)(p.Key[i]);
                int size = p.Value.length();
                fillInt(size, buffer, index);
                index += 4;
                p.Value.fill(buffer, index);
                index += size;
            }
            Debug.Log("serialisation : len=" + totalLength + " index=" + index);
            return buffer;
        }
        set
        {
            Debug.Log("deserialisation : len = " + value.Length);
            var pairs = new Dictionary<string, int>();
            int index = 0;
            // Stops when fewer than 4 bytes remain, on a zero key length, or when a length would
            // run past the buffer; entries already parsed are still applied.
            while (index <= value.Length - 4)
            {
                int keyLength = BitConverter.ToInt32(value, index);
                Debug.Log("len=" + keyLength);
                if (keyLength == 0) break;
                index += 4;
                // The extra 4 keeps room for the value length that follows the key.
                if (keyLength < 0 || keyLength > value.Length - index - 4) break;
                char[] keyChars = new char[keyLength];
                for (int i = 0; i < keyLength; ++i) keyChars[i] = (char)(value[i + index]);
                string key = new string(keyChars, 0, keyLength);
                index += keyLength;
                int valueLength = BitConverter.ToInt32(value, index);
                Debug.Log("key = " + key + " len=" + valueLength);
                index += 4;
                if (valueLength < 0 || valueLength > value.Length - index) break;
                // Records the value's offset rather than copying it; a repeated key keeps its last
                // offset.
                pairs[key] = index;
                index += valueLength;
            }
            Debug.Log("pairs =" + datas);
            foreach (var p in pairs)
                if (datas.ContainsKey(p.Key))
                {
                    // The local entry's length, not the stored one, sets how many bytes sync
                    // reads; this check only keeps that read inside the buffer.
                    if (datas[p.Key].length() > value.Length - p.Value) continue;
                    // sync assigns the merged value, which can fire the change callback and queue
                    // a new upload.
                    datas[p.Key].sync(value, p.Value);
                    Debug.Log("resolve : " + p.Key);
                }
                else Debug.Log("key not found : " + p.Key); 
        }
    }
    #endregion

    #region cloud
    void LateUpdate()
    {
        // Runs every frame; after five quiet seconds onCloudFinish is called each frame, but it
        // only sends while something is pending.
        if (Time.time - lastChange > 5.0f){
            onCloudFinish();
        }
        if (isSignedIn != AndroidPlugin.GameServices.isSignedIn())
        {
            isSignedIn = AndroidPlugin.GameServices.isSignedIn();
            if (isSignedIn)
            {
                AndroidPlugin.GameServices.AppState.load(0);
            }
        }
    }

    /// <summary>
    /// Writes val as 4 bytes starting at index in BitConverter's byte order; callers advance their
    /// own index by 4.
    /// </summary>
    void fillInt(int val, byte[] data, int index) {
        byte[] bytes = BitConverter.GetBytes(val);
        foreach (byte c in bytes) data[index++] = c;
    }

    /// <summary>
    /// Each change restarts the five-second wait, so a burst of changes is sent once after it
    /// settles.
    /// </summary>
    void datachanged()
    {
        cloudToSend = true;
        lastChange = Time.time;
    }

    public void DataCloud(byte[] cloudData)
    {
        this.data = cloudData;
    }

    public void onCloudFinish()
    {
        // Serializes the whole set at send time, so the latest values go out.
        if (cloudToSend)
        {
            Debug.Log("CLOUD SEND");
            AndroidPlugin.GameServices.AppState.updateImmediate(0, data);
            cloudToSend = false;
        }
    }


    public void GameServices_onStateConflict(int stateKey, String resolvedVersion, byte[] localData, byte[] serverData) {
        Debug.Log("CLOUD " + "GameServices_onStateConflict(" + stateKey + ", " + resolvedVersion + ", ..., ...)");
        // Assigning serverData merges it into local values; reading data afterwards serializes the
        // merged result, and that is what gets passed to resolve. localData is not read.
        data = serverData;
        AndroidPlugin.GameServices.AppState.resolve(stateKey, resolvedVersion, data);
    }

    public void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) {
        // A null payload leaves local values untouched.
        if (data == null)
        {
            Debug.Log("CLOUD " + "GameServices_onStateLoaded(" + statusCode + ", " + stateKey + ", NULL)");
        }
        else
        {
            Debug.Log("CLOUD " + "GameServices_onStateLoaded(" + statusCode + ", " + stateKey + ", ..." + data + ")");
            this.data = data;
        }
    }
    #endregion
}
