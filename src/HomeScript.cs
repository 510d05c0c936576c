using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class HomeScript : MonoBehaviour {


	public bool resetPrefs = false;

	[Header("UI")]

	public GameObject uiHomePage;
	public GameObject uiHomeObject;
	public GameObject uiModeSelect;
	public GameObject uiLauncher;
	public GameObject uiQuit;
	public GameObject uiSetting;
	public GameObject uiIndex;
	public GameObject uiGameCenter;
	public GameObject uiIOSGameCenter;
	public AnimArray[] animsArray;
	public RectTransform[] bgs;
	public RectTransform cheese;
	public GameObject[] IndexVignettes;


	private GameObject CurrentUI;
	private GameObject PreviousUI;
	public bool animIsPlaying;

	Dictionary<GameObject,AnimArray> mapAnim;

	[Serializable]
	public class LaunchLayout{
        public string mode_name;
		public string description;
		public Sprite icn_mode;
		public Sprite bg;
		public Vector3 pos;
		public Vector2 pivot;
		public float ratio;
	}

	[Serializable]
	public class AnimArray{
        public string ui;
		public GEAnim[] anims;
		public Animator _animator;
		public Mask _mask;
		public Canvas bg_layer;
        public bool skip = false;
	}

	[Tooltip("Peut etre mettre les key de traduction en name/description\ndans l'ordre du menu ModeSelect")]
	[Header("Layout")]
	public LaunchLayout[] layouts;

	[Header("Mode Select UI")]
	public Text recordPizza;
	public Text recordInvasion;
	public Text recordSurvival;
	public Text recordMix;
	public Text coins_count;

	[Header("Play Center")]
	public Button btnLeaderboard;
	public Button btnAchievement;
	public Button btnConnexion;
	public Image icnGameCenter;
	public Sprite spConnected;
	public Sprite spNotConnected;


	// Use this for initialization
	void Start () {
		PluginScript.Instance.track("Home");

        if(Globals.Instance.firstPlay.val)
        {
            AndroidPlugin.GameServices.signIn();
        }

		if (Globals.Instance.playMusic.val) {
			SoundEventManager.I.PlayLoop (AudioCollection.Instance.menu_music, 0);
		}

		Application.targetFrameRate = 60;

		Input.multiTouchEnabled = false;

		GEAnimSystem.Instance.m_GUISpeed = 6;

		Globals.Instance.start_level = 1;

		Common.SetMaxY(600);

		if (!Globals.Instance.dictionnaryInits.val) {
			InitPrefMap();
		}

		mapAnim = new Dictionary<GameObject, AnimArray>();


		mapAnim.Add(uiHomePage,animsArray[0]);
		mapAnim.Add(uiModeSelect,animsArray[1]);
		mapAnim.Add(uiLauncher,animsArray[2]);
		mapAnim.Add(uiQuit,animsArray[3]);
		mapAnim.Add(uiSetting,animsArray[4]);
		mapAnim.Add(uiIndex,animsArray[5]);
		mapAnim.Add(uiGameCenter,animsArray[6]);



		uiLauncher.SetActive(true);
		uiLauncher.GetComponent<LauncherScript>().InitLevelGrid();
		uiLauncher.SetActive(false);

		uiIndex.SetActive(true);
		uiIndex.GetComponent<IndexScript>().LoadAchievement();
		uiIndex.GetComponent<IndexScript>().LoadPokedex();
		uiIndex.SetActive(false);



		uiHomePage.SetActive (true);
		uiHomeObject.SetActive (true);
		uiModeSelect.SetActive(false);
		uiSetting.SetActive(false);
		uiIndex.SetActive(false);
		uiQuit.SetActive(false);
		uiGameCenter.SetActive(false);
		uiIOSGameCenter.SetActive (false);


		CurrentUI = uiHomePage;
		PreviousUI = uiQuit;

		recordPizza.text = RecordLabel(GlobalEnums.eGameMode.DefendThePizza);
		recordInvasion.text = RecordLabel(GlobalEnums.eGameMode.Invasion);
		recordSurvival.text = RecordLabel(GlobalEnums.eGameMode.TimeAttack);
		recordMix.text = RecordLabel(GlobalEnums.eGameMode.Mix);
		coins_count.text = Globals.Instance.coins_count.val.ToString();

        UpdateGPGS();
        SetIndexVignettes();
		StartCoroutine ("waitForAnim");
	}

	IEnumerator waitForAnim(){
		yield return new WaitForSeconds (0.2f);
		float max = 0;
		animIsPlaying = true;
		foreach (GEAnim gea in mapAnim[uiHomePage].anims){
			if(gea.m_MoveIn.Delay/GEAnimSystem.Instance.m_GUISpeed > max)
				max = gea.m_MoveIn.Delay/GEAnimSystem.Instance.m_GUISpeed;
			gea.transform.localPosition = gea.m_MoveIn.BeginPos;
			gea.MoveIn();
		}
		yield return new WaitForSeconds (max);
		animIsPlaying = false;
	}
	
	// Update is called once per frame
	void Update () {

		#if UNITY_ANDROID
		if(Input.GetKeyDown(KeyCode.Escape) && !animIsPlaying)
		{
			Back();
		}
		#endif

		if (resetPrefs) {
			PlayerPrefs.DeleteAll();
			InitPrefMap();
			resetPrefs = false;
		}
	}


	public void Back(){
        if(animIsPlaying)return;
        if(FindObjectOfType<PopUpScript>() || FindObjectOfType<PopUpIndex>()) return;
		if(Globals.Instance.playSound.val){
			SoundEventManager.I.Play (AudioCollection.Instance.menu_back);
		}
		
		if(CurrentUI.Equals(uiHomePage)){
            GoToQuit(); 
			return;
		}
		if(CurrentUI.Equals(uiLauncher) && uiLauncher.GetComponent<LauncherScript>().uiLevelSelect.activeSelf){
			uiLauncher.GetComponent<LauncherScript>().uiLevelSelect.SetActive(false);
		}
		if (CurrentUI.Equals (uiIndex)) {
			SetIndexVignettes();
		}

        if(CurrentUI != uiGameCenter)
		    StartCoroutine(PlayTransition(CurrentUI,PreviousUI));
        else
            uiGameCenter.SetActive(false);
		CurrentUI = PreviousUI;
		if(CurrentUI.Equals(uiHomePage))
			PreviousUI = uiQuit;
		if(CurrentUI.Equals(uiModeSelect))
			PreviousUI = uiHomePage;
		if(CurrentUI.Equals(uiLauncher))
			PreviousUI= uiModeSelect;
		
	}
	
	public void GoToModeSelect(){
        if(animIsPlaying)return;
        PluginScript.Instance.track("Home/Play");
		if(Globals.Instance.firstPlay.val){
			Globals.Instance.firstPlay.val = false;
			Globals.Instance.mode = GlobalEnums.eGameMode.Tutorial;
			Globals.Instance.currentLoadingScene = "Game";
			
			if(Globals.Instance.playMusic.val){
				SoundEventManager.I.StopLoopNow(AudioCollection.Instance.menu_music);
			}
			Application.LoadLevel("Loading");
		}
		PreviousUI = CurrentUI;
		CurrentUI = uiModeSelect;
		StartCoroutine (PlayTransition (PreviousUI, CurrentUI));
	}
	
	public void GoToLauncher(){
        if(animIsPlaying)return;
		PreviousUI = CurrentUI;
		CurrentUI = uiLauncher;
		StartCoroutine(PlayTransition(PreviousUI,CurrentUI));
		LauncherScript launcher = uiLauncher.GetComponent<LauncherScript>();
		switch (Globals.Instance.mode) {
			case GlobalEnums.eGameMode.DefendThePizza:
				launcher.InitLauncher(layouts[0]);
				break;
			case GlobalEnums.eGameMode.Invasion:
				launcher.InitLauncher(layouts[1]);
				break;
			case GlobalEnums.eGameMode.FreeStyle:
				launcher.InitLauncher(layouts[2]);
				break;
			case GlobalEnums.eGameMode.TimeAttack:
				launcher.InitLauncher(layouts[3]);
				break;
			case GlobalEnums.eGameMode.Mix:
				launcher.InitLauncher(layouts[4]);
				break;
			default:
				break;
		}
	}
	
	public void GoToSettings(){
        if(animIsPlaying)return;
		PreviousUI = CurrentUI;
		CurrentUI = uiSetting;
        PluginScript.Instance.track("Home/Settings");
		StartCoroutine(PlayTransition(PreviousUI,CurrentUI));
	}
	
	public void GoToIndex(){
        if(animIsPlaying)return;
		PluginScript.Instance.track("Home/Index/");
		PreviousUI = CurrentUI;
		CurrentUI = uiIndex;
        StartCoroutine(PlayTransition(PreviousUI,CurrentUI));
	}

    public void GoToGameCenter()
    {
        if(animIsPlaying)return;
        PreviousUI = CurrentUI;
        CurrentUI = uiGameCenter;
        CurrentUI.SetActive(true);
    }

    public void GoToQuit()
    {
        if(animIsPlaying)return;
        PluginScript.Instance.track("Home/Quit");
        PreviousUI = CurrentUI;
        CurrentUI = uiQuit;
        StartCoroutine(PlayTransition(PreviousUI,CurrentUI));
    }
	
	IEnumerator PlayTransition(GameObject fromUI,GameObject toUI){
		float max = 0;
		animIsPlaying = true;
		if (toUI == uiHomePage)
			PluginScript.Instance.hidePub (0);
		foreach(GEAnim gea in mapAnim[fromUI].anims){
            if(!(gea.gameObject.activeSelf && gea.transform.parent.gameObject.activeSelf)) continue;
			if(gea.m_MoveOut.Delay/GEAnimSystem.Instance.m_GUISpeed > max)
				max = gea.m_MoveOut.Delay/GEAnimSystem.Instance.m_GUISpeed;
			gea.MoveOut();
		}
		if(!mapAnim[fromUI].skip && !mapAnim[toUI].skip)
		{
			toUI.SetActive(true);
			mapAnim[toUI].bg_layer.sortingOrder = 1;
			mapAnim[fromUI].bg_layer.sortingOrder = 0;
			mapAnim[toUI]._mask.enabled = true;
			mapAnim[toUI]._animator.enabled = true;
		}
		if (fromUI == uiHomePage) {
			uiHomeObject.SetActive(false);
		}
		if (toUI == uiHomePage) {
			uiHomeObject.SetActive(true);
		}

		yield return new WaitForSeconds(max>1 ? max : 1);
		
		fromUI.SetActive(false);
		if((toUI == uiSetting) || (toUI == uiQuit) || (toUI == uiModeSelect))
			PluginScript.Instance.showPub(0);
		if(mapAnim[fromUI].skip || mapAnim[toUI].skip)
			toUI.SetActive(true);


		foreach (GEAnim gea in mapAnim[toUI].anims) {
            if(!(gea.gameObject.activeSelf && gea.transform.parent.gameObject.activeSelf)) continue;
			if(gea.m_MoveIn.Delay/GEAnimSystem.Instance.m_GUISpeed > max)
				max = gea.m_MoveIn.Delay/GEAnimSystem.Instance.m_GUISpeed;
			gea.transform.localPosition = gea.m_MoveIn.BeginPos;
			gea.MoveIn();
		}
		yield return new WaitForSeconds (max > 1 ? max : 1);
		animIsPlaying = false;
	}

	public void SelectTimeAttack(){
		Globals.Instance.mode = GlobalEnums.eGameMode.TimeAttack;
		GoToLauncher ();
	}
	
	public void SelectInvasion(){
		Globals.Instance.mode = GlobalEnums.eGameMode.Invasion;
		GoToLauncher ();
	}
	
	public void SelectFreeStyle(){
		Globals.Instance.mode = GlobalEnums.eGameMode.FreeStyle;
		GoToLauncher ();
	}
	
	public void SelectDefendThePizza(){
		Globals.Instance.mode = GlobalEnums.eGameMode.DefendThePizza;
		GoToLauncher ();
	}

	public void SelectMixMode(){
		Globals.Instance.mode = GlobalEnums.eGameMode.Mix;
		GoToLauncher ();
	}

	private string RecordLabel(GlobalEnums.eGameMode mode){
		string label = string.Empty;
		int moduloLimit = Globals.Instance.max_level[mode.ToString ()];
		moduloLimit = (moduloLimit / 10) * 10;
		switch ((moduloLimit / 10) % 5) {
		case 0:
			label = TextManager.translate ["res_place1"] + (moduloLimit > 0 ? " - " + moduloLimit.ToString () : string.Empty);
			break;
		case 1:
			label = TextManager.translate ["res_place2"] + (moduloLimit > 0 ? " - " + moduloLimit.ToString () : string.Empty);
			break;
		case 2:
			label = TextManager.translate ["res_place3"] + (moduloLimit > 0 ? " - " + moduloLimit.ToString () : string.Empty);
			break;
		case 3:
			label = TextManager.translate ["res_place4"] + (moduloLimit > 0 ? " - " + moduloLimit.ToString () : string.Empty);
			break;
		case 4:
			label = TextManager.translate ["res_place5"] + (moduloLimit > 0 ? " - " + moduloLimit.ToString () : string.Empty);
			break;
		default:
			break;
		}
		return label;
	}

    public void UpdateGPGS()
    {
        bool needToSetActive = false;
        if (uiGameCenter.activeSelf)
            needToSetActive = true;
        uiGameCenter.SetActive(true);
        if (AndroidPlugin.GameServices.isSignedIn())
        {
            icnGameCenter.sprite = spConnected;
            btnAchievement.interactable = true;
            btnLeaderboard.interactable = true;
            btnConnexion.GetComponentInChildren<Text>().text = TextManager.translate["res_google_disconnect"];
        }
        else
        {
            icnGameCenter.sprite = spNotConnected;
            btnAchievement.interactable = false;
            btnLeaderboard.interactable = false;
            btnConnexion.GetComponentInChildren<Text>().text = TextManager.translate["res_google_connect"];
        }
        uiGameCenter.SetActive(needToSetActive);
    }

	public void SetBackgrounds(){
		cheese.sizeDelta = new Vector2(Screen.width, 0);
		cheese.localPosition = new Vector2(0,-Screen.height/2);
	}

	public void SetIndexVignettes(){
		IndexScript indexScript = uiIndex.GetComponent<IndexScript>();

		foreach (GameObject vignette in IndexVignettes) {
			vignette.SetActive(indexScript.gotNewElement()); 
		}
	}

	public void LoadGame(){
        PluginScript.Instance.hidePub(0);
		if(Globals.Instance.playMusic.val){
			SoundEventManager.I.StopLoopNow(AudioCollection.Instance.menu_music);
		}
        Globals.Instance.currentLoadingScene = "Game";
        Application.LoadLevel("Loading");
	}

	private void InitPrefMap(){
		foreach(Achievementstr achievement in AchievementsFactory.I.igAchievements){
			Globals.Instance.achiev_progress[achievement.ID.ToString()] = 0;
		}
		
		foreach(InsectStr insect in InsectList.I.pokedex)
		{
			Globals.Instance.killPerInsect[insect.type.ToString()] = 0;
			Globals.Instance.killPerInsect[Common.BuildString(insect.type,insect.pattern)] = 0;
            Globals.Instance.unlockedInsect[Common.BuildString(insect.type,insect.pattern)] = (insect.pattern == 0 || Common.isNightSkin(insect.type,insect.pattern)) ? true : false;
            Globals.Instance.newInsect[Common.BuildString(insect.type,insect.pattern)] = (insect.pattern == 0 || Common.isNightSkin(insect.type,insect.pattern)) ? true : false;
		}
		Globals.Instance.dictionnaryInits.val = true;
	}	

	public void OpenNewsletter(){
		string package = string.Empty;
		package = PluginScript.Instance.getPName();
        string linkNewsletter =  "http://m.newsletter.example/redir.aspx?quid=nl&os=Android&source=" + 
			package.Substring(package.LastIndexOf(".")+1);
		if(Globals.Instance.playSound.val){
			SoundEventManager.I.Play (AudioCollection.Instance.menu_clic,()=>{ Application.OpenURL(linkNewsletter);});
		}
		else{
			Application.OpenURL(linkNewsletter);
		}
	}
}
