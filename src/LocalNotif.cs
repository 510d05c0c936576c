/*
 * Schedules one local notification per Notif entry through AndroidPlugin.Alerts, both at startup
 * and whenever the app is paused. createNotifs clears existing alerts first, so repeated calls
 * replace the set rather than add to it.
 */
using UnityEngine;
using System;

public class LocalNotif : MonoBehaviour {
    public bool Android;
    public bool iOS;
    public bool WP8;
    public TranslatedString app_name;
    public int[] time = new int[] { 1, 3, 7, 14, 21, 28, 35 };
    public Notif[] notifs;
	
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus) createNotifs();
	}
	void Start() {
        clearNotifs();
        createNotifs();
	}
	
	void clearNotifs() {
        AndroidPlugin.Alerts.clear();
    }

    /// <summary>
    /// Only the Android flag is checked; iOS and WP8 have no effect here.
    /// </summary>
    bool isEnable() { return Android; }
	
	public void createNotifs() {
		if(!isEnable()) return;
		
		clearNotifs();
        for (int i = 0; i < notifs.Length; ++i)
        {
            int day = notifs[i].day;
            // Every %1s in the translated text becomes the app name.
            string message = notifs[i].text.str.Replace("%1s", app_name.str);
            // The long literal keeps the product from overflowing int; for example, day 3 gives
            // now + 248,400,000 ms with tag Notif/3j.
            AndroidPlugin.Alerts.add(AndroidPlugin.Alerts.currentTimeMillis() + day * 82800000L, app_name.str, message, ("Notif/" + day + "j"));
        }
	}
}

[Serializable]
public class Notif
{
    public int day;
    public TranslatedString text;
    /// <summary>
    /// Ensures a new Notif never has a null text.
    /// </summary>
    public Notif()
    {
        day = 0;
        text = new TranslatedString();
    }
}
