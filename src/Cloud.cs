using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class Cloud : MonoBehaviour{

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

    bool isSignedIn = false;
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
        if (Application.isPlaying)
        {
            datas = new Dictionary<string, Data>();
            datas.Add("Version", version);
            foreach (var db in dataBehaviour) datas.Add("DataBehaviour/" + db.gameObject.name, db);
            foreach (var dp in dataProviders) datas.Add("DataProvider/" + dp.mb.name + "/" + dp.field, dp.f);
            foreach (var pdp in preferencesBool) datas.Add("PlayerPreferenceBoolData/" + pdp.pref.mb.name + "/" + pdp.pref.field, pdp);
            foreach (var pdp in preferencesInt) datas.Add("PlayerPreferenceIntData/" + pdp.pref.mb.name + "/" + pdp.pref.field, pdp);
            foreach (var pdp in preferencesDateTime) datas.Add("PlayerPreferenceDateTimeData/" + pdp.pref.mb.name + "/" + pdp.pref.field, pdp);
            foreach (var pair in datas) { Debug.Log("key : " + pair.Key); pair.Value.register_onchange(datachanged); }
        }
 	}
    #endregion
    #region struct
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
        public void fill(byte[] data, int start) { byte[] b = BitConverter.GetBytes(version_cloud); foreach (byte c in b) data[start++] = c; b = BitConverter.GetBytes(version_app); foreach (byte c in b) data[start++] = c; }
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
        public void fill(byte[] b, int index){ b[index] = pref.f.val ? (byte)1 : (byte)0; }
        public void sync(byte[] b, int index){
            switch (solve)
            {
                case resolver.resolveAnd: pref.f.val = pref.f.val && (b[index] == 1); break;
                case resolver.resolveOr: pref.f.val = pref.f.val || (b[index] == 1); break;
            }
        }
        public void register_onchange(Action onchg) { pref.f.addOnChange(onchg); }
    }

    [System.Serializable]
    public class PlayerPreferenceIntData : Data
    {
        public enum resolver { resolveLarger, resolveSmaller }

        public ScriptFieldPlayerPreference pref;
        public resolver solve;
        public int length() { return 4; }
        public void fill(byte[] b, int index){ byte[] data = BitConverter.GetBytes(pref.f.val); foreach (byte c in data) b[index++] = c; }
        public void sync(byte[] b, int index){
            int x = BitConverter.ToInt32(b, index);
            switch (solve)
            {
                case resolver.resolveLarger: pref.f.val = Mathf.Max(pref.f.val, x); break;
                case resolver.resolveSmaller: pref.f.val = Mathf.Min(pref.f.val, x); break;
            }
        }
        public void register_onchange(Action onchg) { pref.f.addOnChange(onchg); }
    }
    [System.Serializable]
    public class PlayerPreferenceDateTimeData : Data
    {
        public enum resolver { resolveLarger, resolveSmaller }

        public ScriptFieldPlayerPreferenceDateTime pref;
        public resolver solve;
        public int length() { return 8; }
        public void fill(byte[] b, int index){ byte[] data = BitConverter.GetBytes(pref.f.val.ToBinary()); foreach (byte c in data) b[index++] = c; }
        public void sync(byte[] b, int index){
            DateTime x = DateTime.FromBinary(BitConverter.ToInt64(b, index));
            switch (solve)
            {
                case resolver.resolveLarger: pref.f.val = (DateTime.Compare(pref.f.val, x) < 0) ? x : pref.f.val; break;
                case resolver.resolveSmaller: pref.f.val = (DateTime.Compare(pref.f.val, x) < 0) ? pref.f.val : x; break;
            }
        }
        public void register_onchange(Action onchg) { pref.f.addOnChange(onchg); }
    }

    public interface Data
    {
        int length();
        void fill(byte[] data, int start);
        void sync(byte[] data, int start);
        void register_onchange(Action onchange);
    }
    #endregion

    #region data
    byte[] data
    {
        get
        {
            int tot = 0;
            foreach (var p in datas) tot += p.Value.length() + 8 + p.Key.Length;
            byte[] res = new byte[tot];
            int index = 0;
            foreach (var p in datas)
            {
                fillInt(p.Key.Length, res, index);
                index += 4;
                for (int i = 0; i < p.Key.Length; ++i) res[index++] = (byte)(p.Key[i]);
                int size = p.Value.length();
                fillInt(size, res, index);
                index += 4;
                p.Value.fill(res, index);
                index += size;
            }
            Debug.Log("serialisation : len=" + tot + " index=" + index);
            return res;
        }
        set
        {
            Debug.Log("deserialisation : len = " + value.Length);
            var pairs = new Dictionary<string, int>();
            int index = 0;
            while (index <= value.Length - 4)
            {
                int len = BitConverter.ToInt32(value, index);
                Debug.Log("len=" + len);
                if (len == 0) break;
                index += 4;
                if (len < 0 || len > value.Length - index - 4) break;
                char[] str = new char[len];
                for (int i = 0; i < len; ++i) str[i] = (char)(value[i + index]);
                string s = new string(str, 0, len);
                index += len;
                int len2 = BitConverter.ToInt32(value, index);
                Debug.Log("key = " + s + " len=" + len2);
                index += 4;
                if (len2 < 0 || len2 > value.Length - index) break;
                pairs[s] = index;
                index += len2;
            }
            Debug.Log("pairs =" + datas);
            foreach (var p in pairs)
                if (datas.ContainsKey(p.Key))
                {
                    if (datas[p.Key].length() > value.Length - p.Value) continue;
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

    void fillInt(int val, byte[] data, int index) {
        byte[] b = BitConverter.GetBytes(val);
        foreach (byte c in b) data[index++] = c;
    }

    void datachanged()
    {
        cloudToSend = true;
        lastChange = Time.time;
    }

    public void DataCloud(byte[] v)
    {
        this.data = v;
    }

    public void onCloudFinish()
    {
        if (cloudToSend)
        {
            Debug.Log("CLOUD SEND");
            AndroidPlugin.GameServices.AppState.updateImmediate(0, data);
            cloudToSend = false;
        }
    }


    public void GameServices_onStateConflict(int stateKey, String resolvedVersion, byte[] localData, byte[] serverData) {
        Debug.Log("CLOUD " + "GameServices_onStateConflict(" + stateKey + ", " + resolvedVersion + ", ..., ...)");
        data = serverData;
        AndroidPlugin.GameServices.AppState.resolve(stateKey, resolvedVersion, data);
    }

    public void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) {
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
