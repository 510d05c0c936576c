/*
 * Runs the same app-of-the-day flow as AppOfTheDay without a UI field of its own: a downloaded
 * icon goes to every AppOfTheDayTexture in the scene, and the object is never shown or hidden.
 * AppOfTheDayReady with NOAPPOFDAY schedules a plugin request one second later, while a four-part
 * §-separated string supplies icon URL, click-log id and click URL. getIcon offers a weighted pick
 * from a cached or bundled list, and getTryCount is shared between both paths.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine;

public class AppOfTheDayU5 : MonoBehaviour
{
	public List<AppOfTheDayItem> lstIOS;

	public AppOfTheDayItem currentAppOfDayIos;

	public bool succesLoad;

	public GameObject target;

	public string callback;

	private int getTryCount;

	private string url = string.Empty;

	private string url2click = string.Empty;

	private string idAppOfDay = string.Empty;

	/// <summary>
	/// Slot claimed by AppOfTheDayReady and getIcon; a second component finding it taken destroys
	/// itself in getIcon.
	/// </summary>
	private static AppOfTheDayU5 instance = null;

	public static AppOfTheDayU5 Instance
	{
		get
		{
			return AppOfTheDayU5.instance;
		}
	}

	private void Start()
	{
		if (!this.gameObject)
		{
			return;
		}
		Debug.Log("Appofday start... " + this.gameObject.name);
		this.AppOfTheDayReady("NOAPPOFDAY");
	}

	public void AppOfTheDayReady(string AppOfDayParams)
	{
		AppOfTheDayU5.instance = this;
		Debug.Log("params : " + AppOfDayParams);
		if (AppOfDayParams == "NOAPPOFDAY")
		{
			base.StartCoroutine(this.askAppOfDayAgain());
			return;
		}
		Debug.Log("=== got app of the day");
		// Part 0 is ignored; parts 1 to 3 feed the icon download, click logging and Clicked.
		string[] parts = AppOfDayParams.Split("§".ToCharArray());
		for (int i = 0; i < parts.Length; i++)
		{
			Debug.Log(string.Concat(new object[]
			{
				"param ",
				i,
				" = ",
				parts[i]
			}));
		}
		if (parts.Length == 4)
		{
			Debug.Log("Load Icon URL : " + parts[1]);
			this.url = parts[1];
			this.idAppOfDay = parts[2];
			this.url2click = parts[3];
			base.StartCoroutine(this.loadAppOfTheDayIcon(this.url));
		}
		else
		{
			Debug.Log("APPOFTHEDAY MISSING PARAMS !!! : " + parts.Length);
		}
	}

	private IEnumerator askAppOfDayAgain()
	{
		yield return new WaitForSeconds(1f);
		this.getTryCount++;
		// Up to 20 requests, one per AppOfTheDayReady(NOAPPOFDAY) call; the 21st pass sends none
		// and resets the count.
		if (this.getTryCount > 20)
		{
			this.getTryCount = 0;
		}
		else
		{
			Debug.Log("=== Zalrivia sendapp of the day " + this.getTryCount);
			AndroidPlugin.Zalrivia.sendAppOfTheDay();
		}
		yield break;
	}

	private void getIcon(bool forceLocal)
	{
		// The counter is shared with askAppOfDayAgain; the third pass returns at once, so only one
		// forceLocal retry can follow a bad cache, and a counter already past 2 from plugin
		// requests stops it too.
		this.getTryCount++;
		if (this.getTryCount > 2)
		{
			return;
		}
		if (this.succesLoad)
		{
			return;
		}
		// Unlike AppOfTheDay, the duplicate copies no texture before removing itself.
		if (AppOfTheDayU5.instance != null && AppOfTheDayU5.instance != this)
		{

			UnityEngine.Object.Destroy(this);
			return;
		}
		AppOfTheDayU5.instance = this;
		UnityEngine.Object.DontDestroyOnLoad(this);
		this.lstIOS = new List<AppOfTheDayItem>();
		if (File.Exists(Application.persistentDataPath + "/appofdayios") && !forceLocal)
		{
			string[] lines = File.ReadAllText(Application.persistentDataPath + "/appofdayios").Split("\n".ToCharArray());
			// A cache with under three lines, or no five-field entries, is deleted and the bundled
			// resource is parsed instead.
			if (lines.Length < 3)
			{
				File.Delete(Application.persistentDataPath + "/appofdayios");
				this.getIcon(true);
				return;
			}
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i] != string.Empty)
				{
					string[] fields = lines[i].Split(";".ToCharArray());
					// Field order is package, name, store id, icon, weight.
					if (fields.Length == 5)
					{
						this.lstIOS.Add(new AppOfTheDayItem(fields[3], fields[0], fields[1], fields[2], int.Parse(fields[4])));
					}
				}
			}
			if (this.lstIOS.Count == 0)
			{
				File.Delete(Application.persistentDataPath + "/appofdayios");
				this.getIcon(true);
				return;
			}
		}
		else
		{
			TextAsset textAsset = (TextAsset)Resources.Load("appofdayios", typeof(TextAsset));
			string[] lines = textAsset.text.Split("\n".ToCharArray());
			for (int j = 0; j < lines.Length; j++)
			{
				if (lines[j] != string.Empty)
				{
					string[] fields = lines[j].Split(";".ToCharArray());
					if (fields.Length == 5)
					{
						this.lstIOS.Add(new AppOfTheDayItem(fields[3], fields[0], fields[1], fields[2], int.Parse(fields[4])));
					}
				}
			}
		}
		string currentPackage = PluginScript.Instance.getPName();
		// Excludes this app's own package from the candidates.
		this.lstIOS = this.lstIOS.FindAll((AppOfTheDayItem x) => x.PackageName != currentPackage);
		int totalWeight = 0;
		for (int k = 0; k < this.lstIOS.Count; k++)
		{
			// Entry k covers WeightStart..WeightEnd; weights 3 and 2 give 0..3 and 3..5.
			this.lstIOS[k].WeightStart = totalWeight;
			totalWeight += this.lstIOS[k].Weight;
			this.lstIOS[k].WeightEnd = totalWeight;
		}
		int roll = UnityEngine.Random.Range(0, totalWeight);
		// roll lies in 1..total; a roll of 3 with the ranges above picks entry 0, since the first
		// inclusive match wins.
		roll++;
		for (int l = 0; l < this.lstIOS.Count; l++)
		{
			if (this.lstIOS[l].WeightStart <= roll && this.lstIOS[l].WeightEnd >= roll)
			{
				this.currentAppOfDayIos = this.lstIOS[l];
				break;
			}
		}
		// Fallback for no match, such as all weights 0: uniform pick.
		if (this.currentAppOfDayIos == null)
		{
			Debug.LogWarning("App Of The Day Empty with Weight Method !");
			int index = UnityEngine.Random.Range(0, this.lstIOS.Count);
			this.currentAppOfDayIos = this.lstIOS[index];
		}
		base.StartCoroutine(this.loadAppOfTheDayIcon(this.currentAppOfDayIos.Icon));
		// Overwrites the cache for the next run only.
		base.StartCoroutine(this.loadAppListFromWeb());
		this.succesLoad = true;
	}

	private void OnEnable()
	{
		if (this.currentAppOfDayIos != null)
		{
			return;
		}
		this.getTryCount = 0;
		this.AppOfTheDayReady("NOAPPOFDAY");
	}

	public void Clicked()
	{
		// Empty or the literal null means there is no link to open.
		if (this.url2click != string.Empty && this.url2click != "null")
		{
			AndroidPlugin.Zalrivia.logAppOfDayClick(this.idAppOfDay);
			Application.OpenURL(this.url2click);
		}
	}

	private IEnumerator loadAppListFromWeb()
	{
		WWW www = new WWW("http://api.promo-catalog.example/ios/appofdayios.txt");
		yield return www;
		if (www.error == null)
		{
			string txt = www.text;
			File.WriteAllText(Application.persistentDataPath + "/appofdayios", txt);
		}
		yield break;
	}

	private IEnumerator loadAppOfTheDayIcon(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			// Every AppOfTheDayTexture in the scene gets the same texture; a failed download
			// changes nothing.
			AppOfTheDayTexture[] icons = UnityEngine.Object.FindObjectsOfType<AppOfTheDayTexture>();
			foreach (AppOfTheDayTexture icon in icons)
			{
				icon.SetTexture(www.texture);
			}
			if (this.target != null && !string.IsNullOrEmpty(this.callback))
			{
				this.target.SendMessage(this.callback, SendMessageOptions.DontRequireReceiver);
			}
		}
		yield break;
	}
}
