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
		string[] array = AppOfDayParams.Split("§".ToCharArray());
		for (int i = 0; i < array.Length; i++)
		{
			Debug.Log(string.Concat(new object[]
			{
				"param ",
				i,
				" = ",
				array[i]
			}));
		}
		if (array.Length == 4)
		{
			Debug.Log("Load Icon URL : " + array[1]);
			this.url = array[1];
			this.idAppOfDay = array[2];
			this.url2click = array[3];
			base.StartCoroutine(this.loadAppOfTheDayIcon(this.url));
		}
		else
		{
			Debug.Log("APPOFTHEDAY MISSING PARAMS !!! : " + array.Length);
		}
	}

	private IEnumerator askAppOfDayAgain()
	{
		yield return new WaitForSeconds(1f);
		this.getTryCount++;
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
		this.getTryCount++;
		if (this.getTryCount > 2)
		{
			return;
		}
		if (this.succesLoad)
		{
			return;
		}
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
			string text = File.ReadAllText(Application.persistentDataPath + "/appofdayios");
			string[] array = text.Split("\n".ToCharArray());
			if (array.Length < 3)
			{
				File.Delete(Application.persistentDataPath + "/appofdayios");
				this.getIcon(true);
				return;
			}
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] != string.Empty)
				{
					string[] array2 = array[i].Split(";".ToCharArray());
					if (array2.Length == 5)
					{
						this.lstIOS.Add(new AppOfTheDayItem(array2[3], array2[0], array2[1], array2[2], int.Parse(array2[4])));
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
			string[] array3 = textAsset.text.Split("\n".ToCharArray());
			for (int j = 0; j < array3.Length; j++)
			{
				if (array3[j] != string.Empty)
				{
					string[] array4 = array3[j].Split(";".ToCharArray());
					if (array4.Length == 5)
					{
						this.lstIOS.Add(new AppOfTheDayItem(array4[3], array4[0], array4[1], array4[2], int.Parse(array4[4])));
					}
				}
			}
		}
		string currentPackage = PluginScript.Instance.getPName();
		this.lstIOS = this.lstIOS.FindAll((AppOfTheDayItem x) => x.PackageName != currentPackage);
		int num = 0;
		for (int k = 0; k < this.lstIOS.Count; k++)
		{
			this.lstIOS[k].WeightStart = num;
			num += this.lstIOS[k].Weight;
			this.lstIOS[k].WeightEnd = num;
		}
		int n = UnityEngine.Random.Range(0, num);
		n++;
		for (int l = 0; l < this.lstIOS.Count; l++)
		{
			if (this.lstIOS[l].WeightStart <= n && this.lstIOS[l].WeightEnd >= n)
			{
				this.currentAppOfDayIos = this.lstIOS[l];
				break;
			}
		}
		if (this.currentAppOfDayIos == null)
		{
			Debug.LogWarning("App Of The Day Empty with Weight Method !");
			int index = UnityEngine.Random.Range(0, this.lstIOS.Count);
			this.currentAppOfDayIos = this.lstIOS[index];
		}
		base.StartCoroutine(this.loadAppOfTheDayIcon(this.currentAppOfDayIos.Icon));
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
			AppOfTheDayTexture[] icons = UnityEngine.Object.FindObjectsOfType<AppOfTheDayTexture>();
			foreach (AppOfTheDayTexture t in icons)
			{
				t.SetTexture(www.texture);
			}
			if (this.target != null && !string.IsNullOrEmpty(this.callback))
			{
				this.target.SendMessage(this.callback, SendMessageOptions.DontRequireReceiver);
			}
		}
		yield break;
	}
}
