/*
 * Merges game progress stored in the cloud with the local progress in Globals and uploads the
 * merged result. Loaded bytes are decoded to text and passed to ParseData, which keeps the higher
 * number or the set flag for each field and reports whether local data was ahead. commitSnapshot
 * then writes Globals in the same pipe-separated layout and passes the bytes to PluginScript.
 * cloudToSend carries that report from onCloudChange to onCloudFinish, and the first instance
 * persists across scene loads while later ones destroy themselves.
 */
using UnityEngine;
using System;

public class CloudManager : MonoBehaviour {
    private static CloudManager _instance;
    public static CloudManager Instance {
        get {
            return _instance;
        }
    } 
    
    void Awake(){
        // Keeps the first instance; a duplicate removes its component and its GameObject before it
        // can overwrite _instance.
        if (_instance != null && _instance != this) {
            Destroy(this);
            Destroy (this.gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad (this);
    } 

    /// <summary>
    /// True when the last parse found local values ahead of the cloud; onCloudFinish uploads and
    /// then clears it.
    /// </summary>
    private bool cloudToSend = false;
    private string dataStr = null;

    void Start () {
        PluginScript.Instance.initCloud();
    }
	
	void Update () {
	
	}

    public void snapshotLoaded(byte[] data)
    {
        // Null data means no cloud save was found, so the local state is uploaded as it is.
        if (data == null)
        {
            commitSnapshot();
            return;
        }
        // Reverses commitSnapshot's encoding: each two bytes become one UTF-16 char, so 80 bytes
        // give 40 chars.
        char[] chars = new char[data.Length / sizeof(char)];

        System.Buffer.BlockCopy(data, 0, chars, 0, data.Length);

        // This local shadows the field, so a loaded snapshot leaves the field dataStr unchanged.
        string dataStr = new string(chars);
        cloudToSend = ParseData(dataStr);

        if (cloudToSend)
            commitSnapshot();
    }

    /// <summary>
    /// Sections split by '|' are: 0, game modes as name,maxLevel,record; 1, achievements as
    /// id,finished,collected; 2, daily quest as id,lastDone; 3, insects as
    /// type,typeKills,variantKey,variantKills,unlocked,new; 4, coins; 5, the last gift date.
    /// Entries in sections 0, 1 and 3 are split by ';'.
    /// </summary>
    private bool ParseData(string dataStr)
    {
        char dataSeparator = '|';

        string[] dataBuild = dataStr.Split(dataSeparator);

        bool needUpdate = false;
        char nameSeparator = ',';
        char modeSeparator = ';';
        string[] splitSnapshot = dataBuild[0].Split(modeSeparator);
        for (int i = 0; i < splitSnapshot.Length; i++)
        {
            string[] fields = splitSnapshot[i].Split(nameSeparator);

            string key = fields[0];
            // Counters keep the larger value: cloud 150 over local 120 gives 150, while local 120
            // over cloud 100 stays 120 and marks the cloud as behind; equal values change nothing.
            if (Globals.Instance.max_level[key] <= int.Parse(fields[1]))
                Globals.Instance.max_level[key] = int.Parse(fields[1]);
            else
                needUpdate = true;

            if (Globals.Instance.record[key] <= int.Parse(fields[2]))
                Globals.Instance.record[key] = int.Parse(fields[2]);
            else
                needUpdate = true;
        }

        splitSnapshot = dataBuild[1].Split(modeSeparator);
        for (int i = 0; i < splitSnapshot.Length; i++)
        {
            string[] fields = splitSnapshot[i].Split(nameSeparator);

            string key = fields[0];
            // Flags only move from false to true; a flag set locally but false in the cloud marks
            // the cloud as behind.
            if (!Globals.Instance.finished_achievements[key] && bool.Parse(fields[1]))
                Globals.Instance.finished_achievements[key] = true;
            else if (Globals.Instance.finished_achievements[key] && !bool.Parse(fields[1]))
                needUpdate = true;

            if (!Globals.Instance.collected_rewards[key] && bool.Parse(fields[2]))
                Globals.Instance.collected_rewards[key] = true;
            else if (Globals.Instance.collected_rewards[key] && !bool.Parse(fields[2]))
                needUpdate = true;
        }

        splitSnapshot = dataBuild[2].Split(nameSeparator);
        // The daily quest id and date come from the cloud only when its date is strictly later; an
        // equal date also counts as the cloud being behind and causes an upload.
        if (Globals.Instance.dq_lastDone.val < DateTime.Parse(splitSnapshot[1]))
        {
            Globals.Instance.dq_lastDone.val = DateTime.Parse(splitSnapshot[1]);
            Globals.Instance.dq_id.val = int.Parse(splitSnapshot[0]);
        }
        else
            needUpdate = true;

        splitSnapshot = dataBuild[3].Split(modeSeparator);
        for (int i = 0; i < splitSnapshot.Length; i++)
        {
            string[] fields = splitSnapshot[i].Split(nameSeparator);

            if (Globals.Instance.killPerInsect[fields[0]] <= int.Parse(fields[1]))
                Globals.Instance.killPerInsect[fields[0]] = int.Parse(fields[1]);
            else
                needUpdate = true;

            // fields[0] is the base type key and fields[2] the type-plus-pattern key from
            // Common.BuildString; each keeps its own kill count, while the unlock and new flags
            // use only the variant key.
            string key = fields[2];
            if (Globals.Instance.killPerInsect[key] <= int.Parse(fields[3]))
                Globals.Instance.killPerInsect[key] = int.Parse(fields[3]);
            else
                needUpdate = true;

            if (!Globals.Instance.unlockedInsect[key] && bool.Parse(fields[4]))
                Globals.Instance.unlockedInsect[key] = true;
            else if (Globals.Instance.unlockedInsect[key] && !bool.Parse(fields[4]))
                needUpdate = true;

            if (!Globals.Instance.newInsect[key] && bool.Parse(fields[5]))
                Globals.Instance.newInsect[key] = true;
            else if (Globals.Instance.newInsect[key] && !bool.Parse(fields[5]))
                needUpdate = true;

        }

        if (Globals.Instance.coins_count.val <= int.Parse(dataBuild[4]))
            Globals.Instance.coins_count.val = int.Parse(dataBuild[4]);
        else
            needUpdate = true;

        if (Globals.Instance.lastGift.val <= DateTime.Parse(dataBuild[5]))
            Globals.Instance.lastGift.val = DateTime.Parse(dataBuild[5]);
        else
            needUpdate = true;

        return needUpdate;
    }

    public void commitSnapshot()
    {
        commitSnapshot(null);
    }
    /// <summary>
    /// Writes the sections in the order and with the separators that ParseData reads; the four game
    /// modes are fixed, and achievements and insects follow their list order.
    /// </summary>
    public void commitSnapshot(Texture2D texturePromo)
    {
        dataStr = string.Empty;

        dataStr += GlobalEnums.eGameMode.DefendThePizza.ToString() + "," + Globals.Instance.max_level[GlobalEnums.eGameMode.DefendThePizza.ToString()]
            + "," + Globals.Instance.record[GlobalEnums.eGameMode.DefendThePizza.ToString()]+";";
        dataStr += GlobalEnums.eGameMode.Invasion.ToString() + "," + Globals.Instance.max_level[GlobalEnums.eGameMode.Invasion.ToString()]
            + "," + Globals.Instance.record[GlobalEnums.eGameMode.Invasion.ToString()]+";";
        dataStr += GlobalEnums.eGameMode.TimeAttack.ToString() + "," + Globals.Instance.max_level[GlobalEnums.eGameMode.TimeAttack.ToString()]
            + "," + Globals.Instance.record[GlobalEnums.eGameMode.TimeAttack.ToString()]+";";
        dataStr += GlobalEnums.eGameMode.Mix.ToString() + "," + Globals.Instance.max_level[GlobalEnums.eGameMode.Mix.ToString()]
            + "," + Globals.Instance.record[GlobalEnums.eGameMode.Mix.ToString()] + "|";

        for (int i = 0; i < AchievementsFactory.I.igAchievements.Count; i++)
        {
            Achievementstr ach = AchievementsFactory.I.igAchievements[i];
            dataStr += ach.ID.ToString() + "," + Globals.Instance.finished_achievements[ach.ID.ToString()] + "," + Globals.Instance.collected_rewards[ach.ID.ToString()];
            if (i == AchievementsFactory.I.igAchievements.Count - 1)
                dataStr += "|";
            else
                dataStr += ";";
        }

        dataStr += Globals.Instance.dq_id.val + "," + Globals.Instance.dq_lastDone.val+"|";

        for (int i = 0; i < InsectList.I.pokedex.Count; i++)
        {
            InsectStr insect = InsectList.I.pokedex[i];

            dataStr += insect.type.ToString() + ",";
            dataStr += Globals.Instance.killPerInsect[insect.type.ToString()] + ",";
            dataStr += Common.BuildString(insect.type, insect.pattern) + ",";
            dataStr += Globals.Instance.killPerInsect[Common.BuildString(insect.type, insect.pattern)] + ",";
            dataStr += Globals.Instance.unlockedInsect[Common.BuildString(insect.type, insect.pattern)] + ",";
            dataStr += Globals.Instance.newInsect[Common.BuildString(insect.type, insect.pattern)];

            if (i == InsectList.I.pokedex.Count - 1)
                dataStr += "|";
            else
                dataStr += ";";
        }

        dataStr += Globals.Instance.coins_count.val.ToString() + "|";

        dataStr += Globals.Instance.lastGift.val.ToString();
        
        // Copies each char as two bytes, so 40 chars give 80 bytes, the form snapshotLoaded
        // decodes.
        byte[] data = new byte [dataStr.Length * sizeof(char)];
        System.Buffer.BlockCopy(dataStr.ToCharArray(), 0, data, 0, data.Length);

        if (texturePromo != null)
        {
            try
            {
                texturePromo.EncodeToJPG();
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        Globals.Instance.data = dataStr;
        PluginScript.Instance.saveDataForCloud(data);
    }

    private void onCloudChange(string keyvalue){
        // Only records whether local data is ahead; the upload waits for onCloudFinish.
        cloudToSend = ParseData(keyvalue);
    }
    
    private void onCloudFinish()
    {
        // Uploads the byte snapshot and the same text under the InsectData key, then clears the
        // flag so a later finish with no changes sends nothing.
        if (cloudToSend)
        {
            commitSnapshot();
            PluginScript.Instance.saveStringForCloudIOS("InsectData", dataStr);
            cloudToSend = false;
        }
    }

    public void resetCloud()
    {
        PluginScript.Instance.resetCloud();
    }
}
