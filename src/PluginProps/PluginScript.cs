/*
 * Bridges the game to native Android services: banner and interstitial ads, game services
 * (achievements, leaderboards, sign-in, cloud state), in-app purchases, sharing, browsing and the
 * Mmusia screens. A single PluginScript lives for the whole app: Awake keeps the first instance,
 * keeps it across scene loads, hands Core an event handler created from a type name and registers
 * the ads in listAds. Outgoing calls are gated by the inspector flags such as pub, gameCenter,
 * cloud and inApp, and return silently when their flag is off. Results come back through the
 * public methods of the native-events region, which parse the incoming strings and raise the C#
 * events.
 */
using UnityEngine;
using System;
using AndroidPlugin;
using Debug = UnityEngine.Debug;

using InAppType = PluginProps.InAppType;
using AdType = PluginProps.AdType;

using System.Collections.Generic;

namespace PluginProps
{	
	[System.Serializable]
	public class AdConfig 
	{  
		[trim]
		public string name;
		[trim]
		public string identifierIOS;
		[trim]
		public string identifierOnTabletIOS;
		[trim]
		public string identifierAndroid;
		[trim]
		public string identifierOnTabletAndroid;
		[trim]
		public string identifierOnSmallTabletAndroid;
		[trim]
		public string identifierWP8;
		[trim]
		public string identifierFacebookIOS;
		
		public bool isFacebook;
		public string[]	keywords;
		public AdUserType type;
		public AdUserPos position;
		/// <summary>
		/// BANNER becomes SMARTBANNER on tablets and BANNER otherwise, SQUARE stays SQUARE, and any
		/// other value logs an error and falls back to BANNER.
		/// </summary>
		public AdType type_istablet
		{
			get
			{
				switch(type)
				{
				case AdUserType.BANNER:
					if (Utils.isTablet)
						return AdType.SMARTBANNER;
					else
						return AdType.BANNER;
				case AdUserType.SQUARE:
					return AdType.SQUARE;
				}
				Debug.LogError("wrong case...");
				return AdType.BANNER;
			}
		}
	}

	[System.Serializable]
	public class Achievement 
	{  
		public string idIOS;
		public string idAndroid;
	}
	[System.Serializable]
	public class Leaderboard 
	{  
		public string idIOS;
		public string idAndroid;
	}
	[System.Serializable]
	public class InApp 
	{  
		public string identifier;
		public string price;
	}
}
public class PluginScript : MonoBehaviour {
	
	public bool mmusiaEnabled;
	public bool inAppIOS;
	public bool inAppAndroid;
	public bool inAppWP8;
	public bool tracker;
	public bool gameCenter;
	public bool pub;
	public bool test;
	public bool interstitiel;
	public bool cloud;

	[Space(10)]
	public string packageName;
	public string versionCode;

	public string googlshare;
	public string minipage;
	
	[Space(10)]
	[trim]
	public string interstitielAndroid;
	[trim]
	public string interstitielIphone;
	[trim]
	public string interstitielIpad;
	[trim]
	public string interstitielWp8;

	[Space(10)]
	public string idenTrackerIOS;
	public string idenTrackerWP8;
	
	public string idApp;

	[HideInInspector]
	public string eventHandler;

	//Delegates
	public delegate void PluginInAppDelegate(bool buy, InAppType type, string idInApp);
	public event PluginInAppDelegate InAppTransaction;
	
	public delegate void PluginInAppPriceDelegate(string idInApp, string price);
	public event PluginInAppPriceDelegate InAppPrice;
	
	public delegate void PluginCloudDelegate(string keyvalue);
	public event PluginCloudDelegate CloudChange;
	
	public delegate void PluginFinishCloudDelegate();
	public event PluginFinishCloudDelegate CloudFinish;

	public delegate void PluginDataCloudDelegate(byte[] data);
	public event PluginDataCloudDelegate CloudData;

	[Space(10)]
	public System.Collections.Generic.List<PluginProps.InApp> listInApp =
		new System.Collections.Generic.List<PluginProps.InApp>();
	public System.Collections.Generic.List<PluginProps.AdConfig> listAds =
		new System.Collections.Generic.List<PluginProps.AdConfig>();
	public System.Collections.Generic.List<PluginProps.Achievement> listAchievements =
		new System.Collections.Generic.List<PluginProps.Achievement>();
	public System.Collections.Generic.List<PluginProps.Leaderboard> listLeaderboards =
		new System.Collections.Generic.List<PluginProps.Leaderboard>();
	
	public delegate void PluginSignInDelegate();
	public event PluginSignInDelegate SignIn;
	
	private static PluginScript instance = null;
	/// <summary>
	/// Returns the instance set in Awake, or searches the scene when none is set yet; it is still
	/// null if no PluginScript exists.
	/// </summary>
	public static PluginScript Instance
	{
		get
		{
			if(instance == null)
				instance = GameObject.FindObjectOfType<PluginScript>();
			return instance;
		}
	}

 
	/// <summary>
	/// Purchases are gated only by inAppAndroid; inAppIOS and inAppWP8 do not affect this property.
	/// </summary>
	public bool inApp{get{return inAppAndroid;}}

	void Awake()
	{
		name = "Plugin";

		// On Amazon builds game services are switched off before the initialization below reads
		// gameCenter.
		if (Core.IsAmazon ())
			gameCenter = false;

		// A second PluginScript, e.g. one placed in a reloaded scene, destroys itself and its
		// GameObject, so only the first instance receives calls and events.
		if(instance != null && instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		
		instance = this; 
		
		DontDestroyOnLoad(this);
		
		// eventHandler must name a type that exists and derives from AndroidPlugin.EventHandler;
		// it is instantiated by reflection and handed to Core before any service below is started.
		Core.Initialize((AndroidPlugin.EventHandler)Activator.CreateInstance(Utils.GetTypeByName(eventHandler)));
 
		if (mmusiaEnabled) 
			initMMusia ();
		
		if(gameCenter)
			initGameCenter();

		if (pub)
		{
			// i follows listAds order and is passed to initPub as the index that setKeywords uses.
			int i=0;
			foreach (var adConfig in listAds)
				initPub (i++, adConfig);
			
			if(interstitiel)
			{
				// Only the Android interstitial identifier is registered, and it is preloaded as
				// slot 0, the slot InterstitielShow displays.
				Adskit.addInterstitialAd(interstitielAndroid);
				InterstitielPreload();
			}
		}
		
		if (string.IsNullOrEmpty (idApp))
			Debug.LogWarning ("idApp vide, le ask4rate ne fonctionnera pas");
	}
	void InterstitielPreload()
	{
		if (!pub)
			return;
		if (!isInterstitielReady)
		{
			Adskit.preloadInterstitialAd (0);
		}
	}
	public void openItunes(string url)
	{
		Application.OpenURL (url);
	}

	/// <summary>
	/// isInterstitielReady is set by NotifyInterstitielLoaded and cleared on close;
	/// isInterstitielOpen blocks a second show while one is on screen.
	/// </summary>
	bool isInterstitielReady;
	bool isInterstitielOpen;
	public void InterstitielShow ()
	{ 
		if (!pub)
			return;
		if (isInterstitielReady && !isInterstitielOpen)
		{
			isInterstitielOpen = true;
			Adskit.showInterstitialAd(0);
		}
	}
	public void NotifyInterstitielClosed ()
	{ 
		isInterstitielReady = false;
		isInterstitielOpen = false;
		// Closing clears both flags and preloads the next ad, so a later InterstitielShow succeeds
		// once NotifyInterstitielLoaded has fired again.
		InterstitielPreload();
	}

	public void NotifyInterstitielLoaded()
	{
		isInterstitielReady = true;
	}


	#region Plugin Functions

	#region MMUSIA
 
	public void initMMusia()
	{
		if (!mmusiaEnabled)
			return;
	}
	
	public void showMoreGames()
	{
		if (!mmusiaEnabled)
			return;
		
		Mmusia.showMoreGames ();
	}

	public void showOtherGames()
	{
		if (!mmusiaEnabled)
			return;
		
		Mmusia.showOtherGames ();
	}

	public void showNews()
	{
		if (!mmusiaEnabled)
			return;
		
		Mmusia.showNews ();
	}

	public void showPromo ()
	{
		if (!mmusiaEnabled)
			return;
		
	}


	public void startAsk4Rate ()
	{
		Mmusia.startAsk4Rate ();
	}
	public void rate()
	{
		Core.showGooglePlayGamePage ();
	}
	public void showAsk4Rate ()
	{
		Mmusia.showAsk4Rate ();
	}


	#endregion
	
	#region PUB
	
	public void initPub(int index, PluginProps.AdConfig adConfig)
	{
		if (!pub)
			return;
		
		if(test)
			Debug.LogError("ATTENTION ! ON A MIS UNE PUB DE TEST !");
		
		// The identifier depends on screen size: big tablets use identifierOnTabletAndroid, other
		// tablets identifierOnSmallTabletAndroid and phones identifierAndroid; test mode switches
		// the provider from Amazon to AdMob.
		Adskit.addAdView( Utils.isBigTablet ? adConfig.identifierOnTabletAndroid : Utils.isTablet ? adConfig.identifierOnSmallTabletAndroid : adConfig.identifierAndroid,
		                 test ? Adskit.AdProvider.ADMOB : Adskit.AdProvider.AMAZON,
		                 adConfig.type_istablet, 
		                 adConfig.position);
		
		// An empty keywords array skips setKeywords.
		if(adConfig.keywords.Length>0)
			Adskit.setKeywords(index, adConfig.keywords);
	}
	
	public void showPub(int idLastPub)
	{ 
		if (!pub)
			return;
		
		Adskit.showAds (idLastPub);
	}
	
	
	public void hidePub(int idLastPub)
	{ 
		if (!pub)
			return;
		
		Adskit.hideAds (idLastPub);
	}
	
	#endregion
	#region Analytics

	public void initTracker(string idTracker)
	{
		if (!tracker)
			return;
	}
	
	public void track(string track)
	{
		Debug.Log("track : "+track);
		if (!tracker)
			return;
		
		Analytics.trackAndDispatch (track);
	}

	#endregion
	#region User Prefs / GameCenter

	public void initGameCenter()
	{
		if (!gameCenter)
			return;
	}
	
	public void resetAchievement()
	{
		if (!gameCenter)
			return;
	}
	 
	/// <summary>
	/// The number is taken as a list index: it is returned when below listAchievements.Count and -1
	/// otherwise, e.g. with 3 entries 2 gives 2 and 5 gives -1.
	/// </summary>
	int achivementExist(int idAchievement)
	{
		return (listAchievements.Count>idAchievement)?idAchievement:-1;
	}

	/// <summary>
	/// Callers pass the iOS identifier, and the returned index is used to send that entry's
	/// idAndroid, so both ids of an entry must be filled in.
	/// </summary>
	int achivementExist(string idAchievement)
	{
		for (int i=0; i<listAchievements.Count; i++) 
		{
			if (listAchievements[i].idIOS.Equals(idAchievement))
				return i;
		}
		return -1;
	}
	
	public void submitAchievement(string idAchievement)
	{	
		if (!gameCenter)
			return;
		// Checks run in order: disabled game services return silently, an unknown id logs an
		// error, and for a signed-out player the unlock is dropped without a message.
		int id = achivementExist (idAchievement);
		
		if (id == -1) {
			Debug.LogError("Achievement -" +idAchievement+ "- not found");
			return;
		}
		
		if (!GameServices.isSignedIn ())
			return;
		
		GameServices.Achievements.unlock (listAchievements [id].idAndroid);
		
	}

	[Obsolete("use string identifier")]
	public void submitAchievement(int idAchievement)
	{	
		if (!gameCenter)
			return;
		int id = achivementExist (idAchievement);
		
		if (id == -1) {
			Debug.LogError("Achievement -" +idAchievement+ "- not found");
			return;
		}
		
		if (!GameServices.isSignedIn ())
			return;
		
		GameServices.Achievements.unlock (listAchievements [id].idAndroid);

	}
	
	public void submitAchievementIncrement(string idAchievement, int increment)
	{	
		if (!gameCenter)
			return;
		int id = achivementExist (idAchievement);
		
		if (id == -1) {
			Debug.LogError("Achievmennt -" +idAchievement+ "- not found");
			return;
		}

		if (!GameServices.isSignedIn ())
			return;

		GameServices.Achievements.increment (listAchievements [id].idAndroid, increment);

	}

	[Obsolete("use string identifier")]
	public void submitAchievementIncrement(int idAchievement, int increment)
	{	
		if (!gameCenter)
			return;
		int id = achivementExist (idAchievement);
		
		if (id == -1) {
			Debug.LogError("Achievmennt -" +idAchievement+ "- not found");
			return;
		}
		
		if (!GameServices.isSignedIn ())
			return;
		
		GameServices.Achievements.increment (listAchievements [id].idAndroid, increment);
		
	}

	int leaderboardExist(int idLeaderboard)
	{
		return (listLeaderboards.Count>idLeaderboard)?idLeaderboard:-1;
	}

	/// <summary>
	/// Same lookup as achivementExist: matches idIOS and returns the index, or -1 when nothing
	/// matches.
	/// </summary>
	int leaderboardExist(string idLeaderboard)
	{
		for (int i=0; i<listLeaderboards.Count; i++) 
		{
			if (listLeaderboards[i].idIOS.Equals(idLeaderboard))
				return i;
		}
		return -1;
	}
	
	public void submitScore(string idLeaderboard, int score)
	{
		if (!gameCenter)
			return;
		int id = leaderboardExist (idLeaderboard);
		
		if (id == -1) {
			Debug.LogError("leaderboard -" +idLeaderboard+ "- not found");
			return;
		}
		if (!GameServices.isSignedIn ())
			return;
		
		
		GameServices.Leaderboards.submitScore (listLeaderboards [id].idAndroid, score);

	}

	[Obsolete("use string identifier")]
	public void submitScore(int idLeaderboard, int score)
	{
		if (!gameCenter)
			return;
		int id = leaderboardExist (idLeaderboard);
		
		if (id == -1) {
			Debug.LogError("leaderboard -" +idLeaderboard+ "- not found");
			return;
		}
		if (!GameServices.isSignedIn ())
			return;
		
		
		
		GameServices.Leaderboards.submitScore (listLeaderboards [id].idAndroid, score);

	}
	
	
	
	public void showLeaderboardAchievements()
	{
		if (!gameCenter)
			return;
	}
	
	public void showAchievements()
	{
		GameServices.Achievements.show ();
	}
	
	
	public void showLeaderboards()
	{
		GameServices.Leaderboards.showAll ();
	}
	 
	public void GPGSLogin()
	{
		GameServices.signIn ();
	}

	public void GPGSLogout()
	{
		GameServices.signOut ();
	}

	public bool isSignedIn ()
	{
		return GameServices.isSignedIn ();
	}

	#endregion
	#region InApp

	public void initInApp()
	{
		if (!inApp)
			return;
	}

	public void addInApp(string inAppIden)
	{
		if (!inApp)
			return;
	}

	public void startInApp()
	{
		if (!inApp)
			return;
	}
	public void retrieveInfoInApp()
	{
		if (!inApp)
			return;
	}
	
	/// <summary>
	/// Only featureID reaches the store, in lower case, e.g. "NoAds" becomes "noads".
	/// </summary>
	public void showBuyFeature(string featureID, string title, string desc)
	{
		if (!inApp)
			return;
		AndroidPlugin.Inapp.requestPurchase(featureID.ToLower());
	}

	public void restorePurchases()
	{
		if (!inApp)
			return;

		AndroidPlugin.Inapp.requestRestoreTransactions();
	}
	#endregion
	#region Facebook
	
	public void showDrarevioFacebook()
	{
		showFacebook("YOUR_FACEBOOK_PAGE_ID");
	}
	
	public void showFacebook(string idPage)
	{
		if (Core.HasFacebookApp ())
			Application.OpenURL("fb://page/"+idPage);
		else
			Application.OpenURL("http://www.facebook.com/"+idPage);
	}

	#endregion
	#region Share
	
	public void share(string msg, string subject, string title, string shareURL)
	{
		Core.share(msg, subject, title, shareURL);
	}
	
	string pathSIA;
	GameObject targetSIA;
	string callbackSIA;
	/// <summary>
	/// Only records the target, callback name and path; OnFinishSaveImageInAlbum later sends
	/// callbackSIA to targetSIA with pathSIA as its argument.
	/// </summary>
	public void saveImageInAlbum(string path, GameObject target, string callback)
	{
		targetSIA = target;
		callbackSIA = callback;
		pathSIA = path;

	}
	void OnFinishSaveImageInAlbum(string n)
	{
		if (targetSIA != null)
			targetSIA.SendMessage (callbackSIA, pathSIA, SendMessageOptions.DontRequireReceiver);
		// The target is cleared after the message, so a later finish with no new saveImageInAlbum
		// call sends nothing.
		targetSIA = null;
	}

	#endregion
	#region Notification
	
	public void cancelAllNotifications()
	{
	}

	public void notify (int seconds, string msg)
	{
	}

	public void notifyRepeat (int seconds, string msg, PluginProps.CalendarUnit unit)
	{
	}
	#endregion
	#region Web
	
	public void showWeb(string title, string url)
	{
		Core.showBrowser (url);
	}
	#endregion
	#region Cloud

	public void initCloud()
	{
		if (!cloud)
			return;

		// Cloud data lives in app-state slot 0, and loading is requested only for a signed-in
		// player.
		if (GameServices.isSignedIn ())
			GameServices.AppState.load (0);
	}

	public void resetCloud()
	{
		if (!cloud)
			return;

		// Resetting overwrites slot 0 with an empty byte array.
		GameServices.AppState.updateImmediate (0, new byte[0]);
	}

	public void saveDataForCloud (byte[] data)
	{
		if (!cloud)
			return;
		GameServices.AppState.updateImmediate(0, data);
	}
	

	public void saveBoolForCloudIOS(string key, bool val)
	{
		if (!cloud)
			return;
	}

	public void saveIntForCloudIOS(string key, int val)
	{
		if (!cloud)
			return;
	}

	public void saveFloatForCloudIOS(string key, float val)
	{
		if (!cloud)
			return;
	}

	public void saveStringForCloudIOS(string key, string val)
	{
		if (!cloud)
			return;
	}

	#endregion
	#region AppInfo
	public string getPName ()
	{
		return packageName;
	}

	#endregion
	#endregion
	
	#region Events from Native Code
	
	/// <summary>
	/// Native messages have the form "type/identifier", type being the int value of InAppType, e.g.
	/// "1/coins" gives (InAppType)1 and "coins"; text after a second slash is dropped and a string
	/// without a slash throws.
	/// </summary>
	public void getTypeInApp(string str, out InAppType type, out string identifier)
	{
		string[] args = str.Split ('/');
		type = (InAppType)int.Parse (args [0]);
		identifier = args [1];
	}

	public void transactionOk(string idInApp)
	{
		Debug.Log ("transactionOk");
		// The string is parsed only when a handler is subscribed, so with no handler even
		// malformed input is ignored.
		if (InAppTransaction != null) 
		{
			InAppType type;
			string identifier;
			getTypeInApp(idInApp, out type, out identifier);
			
			InAppTransaction(true, type, identifier);
		}
	}
	
	public void transactionNok(string idInApp)
	{
		Debug.Log ("transactionNok "+idInApp);
		if (InAppTransaction != null)
		{
			InAppType type;
			string identifier;
			getTypeInApp(idInApp, out type, out identifier);
			
			InAppTransaction(false, type, identifier);
		}
	}
	
	public void transaction(bool buy, InAppType type, string idInApp){
		Debug.Log("transaction"+type);
		if (InAppTransaction != null)
			InAppTransaction (buy, type, idInApp);
	}
	
	/// <summary>
	/// Expects "identifier/price", e.g. "coins/0.99": the first InApp with that identifier stores
	/// the price and InAppPrice is raised, while an unknown identifier changes nothing.
	/// </summary>
	public void retrievePrice(string idInApp){
		string[] args = idInApp.Split ('/');
		foreach (var iap in listInApp)
		{
			if(iap.identifier == args[0])
			{
				iap.price = args[1];
				if (InAppPrice != null)
					InAppPrice (args[0], args[1]);
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns the price stored by retrievePrice (the inspector value until then), or null when no
	/// InApp has this identifier.
	/// </summary>
	public string getPrice(string idInApp){
		foreach (var iap in listInApp)
		{
			if(iap.identifier == idInApp)
			{
				return iap.price;
			}
		}
		return null;
	}
	

	public void changeCloudValue(string keyvalue){
		
		if (CloudChange != null)
			CloudChange (keyvalue);
	}
	
	public void finishChangeCloud(string keyvalue){
		if (CloudFinish != null)
			CloudFinish();
	}  
	
	/// <summary>
	/// Native code sends cloud data as Base64 text, which is decoded here and forwarded to the byte
	/// overload.
	/// </summary>
	public void DataCloud(string data){
		DataCloud (System.Convert.FromBase64String(data));
	}   
	
	public void DataCloud(byte[] data){
		if (CloudData != null)
			CloudData (data);
	}
	
	public void sign()
	{
		if (SignIn != null)
			SignIn();
	}
	
	public string getCountryCode()
	{
		return Core.getCountry ();
	}

	#endregion

	void MMUSIAListOpen ()
	{
		mmusiaIsOpen = true;
	}
	void MMUSIAListClose ()
	{
		mmusiaIsOpen = false;
	}
	/// <summary>
	/// Set by MMUSIAListOpen and cleared by MMUSIAListClose.
	/// </summary>
	public bool mmusiaIsOpen;
}
