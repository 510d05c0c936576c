/*
 * Runs one play session of the game: it picks and drives the active game-mode component, moves
 * between the in-game, level-banner, pause, index and end-of-game canvases, and handles dragging a
 * bonus onto the field. Start caches each canvas's scaler and calls NewGame, and Update then asks
 * the mode script for a state every frame and branches to ChangeLevel, Lost or a restart. In Mix
 * mode the class swaps among mode components at each level and adds their score and kill count to
 * its own running totals. A lost game may first offer a rewarded video; a finished video restarts
 * through NewGame from the level and score that were reached.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

using UnityEngine.Advertisements;



public class GameScript : MonoBehaviour {

	[Header("In game UI")]
	public Canvas InGameUI;
	public Text ig_ScoreText;
	public Text ig_Coins;
	public GameObject comboUI;
	public GameObject FeedbackPanel;
	public RectTransform BonusPanel;
	/// <summary>
	/// Cached in Start; LateUpdate keeps each scaler enabled only while its canvas is enabled.
	/// </summary>
	CanvasScaler inGameCS;
	public GEAnim anim_ui;

	[Header("Lost UI")]
	public Canvas LostUI;
	public Text ls_ScoreText;
	public Text ls_KilledText;
	public Text ls_CollectedCoins;
	public AchievementItem[] lostAchievItem;
	public GEAnim[] ls_anims;
	public Button      adsButton;
	public Image       icnAds;
	public GameObject  UnlockedPanel;
	public Text        ls_BonusCoins;
	public Text        ls_UnlockedText;
	CanvasScaler lostCS;

	[Header("Change Level")]
	public Canvas NextUI;
	public Text   nl_level;
	/// <summary>
	/// Seconds the level banner has been shown; ChangeLevel resets it and Update launches the level
	/// once it reaches 1.5.
	/// </summary>
	float startDisplay;
	CanvasScaler nextUICS;

	[Header("Pause")]
	public Canvas PauseUI;
	public Image pausePattern;
	public Text  pMode;
	public Text  pLevel;
	public AchievementItem[] achievItem;
	public GameObject[] icnNotif;
	public GEAnim[] pAnims;
	CanvasScaler PauseCS;

	[Header("Index")]
	public Canvas IndexUI;
	CanvasScaler IndexCS;
	public Canvas TutoUI;

	[Header("Background")]
	public Image  background;
	public Image  NightFilter;
	public Image[] leafs;

	//
	GlobalEnums.eGameState currentState;
	public GameMode mode_script;
	/// <summary>
	/// Backing field for paused; setting the property to true also refreshes the pause panel's
	/// achievement items, while false only stores the value.
	/// </summary>
	bool _paused;
	bool paused
	{
		get{return _paused;}
		set{
			_paused = value;
			if (_paused)
			{
				// The tutorial always shows achievements 0, 1 and 2; FreeStyle is left alone
				// because Start hides its items.
				if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial)
				{
					achievItem[0].SetAchieve(0);
					achievItem[1].SetAchieve(1);
					achievItem[2].SetAchieve(2);
				}
				else if (Globals.Instance.mode != GlobalEnums.eGameMode.FreeStyle)
				{
					achievItem[0].SetAchieve(Globals.Instance.achiev_0);
					achievItem[1].SetAchieve(Globals.Instance.achiev_1);
					achievItem[2].SetAchieve(Globals.Instance.achiev_2);
				}
			}
		}
	}
	bool over;
	/// <summary>
	/// Set one second after Start by waitforinit, so OnApplicationPause does nothing before then.
	/// </summary>
	bool started ;
	bool fromTuto;
	/// <summary>
	/// adsDisplayed is set when Lost offers the rewarded video and lostDisplayed when it shows the
	/// end screen; together they let Lost run more than once per loss without adding to the Mix
	/// totals twice or reshowing the screen.
	/// </summary>
	bool adsDisplayed;
	bool lostDisplayed;
	/// <summary>
	/// The bonus being dragged, where the drag began and the button that supplied it, all set by
	/// SetBonus and read by the touch handling in Update.
	/// </summary>
	Bonus i_bonus;
	BonusButton currentButton;
	Vector3 bonus_start;
	public bool dragging = false;
	/// <summary>
	/// In Mix mode, the score and kill count already earned on earlier levels, added by LoadMixMode
	/// or Lost before each mode script's own counts are dropped.
	/// </summary>
	int _score = 0;
	int _crushed = 0;
	/// <summary>
	/// Level and score that NewGame starts from; Retry sets them back to the chosen start, and a
	/// finished rewarded video sets them to where the player lost.
	/// </summary>
	int _startLevel;
	int _startScore = 0;
	/// <summary>
	/// Rewarded videos finished in this run, capped at three by Lost and ViewUnityAds and reset by
	/// Retry.
	/// </summary>
	int videoWatched;
	/// <summary>
	/// In Mix mode, one more than the level being played, because LaunchLevel increments it after
	/// loading that level.
	/// </summary>
	public int mix_level;
	/// <summary>
	/// The mode used for the last Mix level, so the next one is always a different mode.
	/// </summary>
	public GlobalEnums.eGameMode lastMode;

	GlobalEnums.eEnvironnement currentEnvironnement;

	void Start () {
		PluginScript.Instance.track("Game/" + Globals.Instance.mode + "/Start/" + Globals.Instance.start_level.ToString("0000"));
		Application.targetFrameRate = 60;
		Input.multiTouchEnabled = true;
		GEAnimSystem.Instance.m_GUISpeed = 8;

		// Only the scalers are cached; their enabled state is synced each frame in LateUpdate.
		inGameCS = InGameUI.GetComponent<CanvasScaler>();
		lostCS   = LostUI.GetComponent<CanvasScaler>();
		PauseCS  = PauseUI.GetComponent<CanvasScaler>();
		IndexCS  = IndexUI.GetComponent<CanvasScaler>();
		nextUICS = NextUI.GetComponent<CanvasScaler>();

		pausePattern.sprite = Globals.Instance.patternPause;
		
		if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial)
		{
			achievItem[0].SetAchieve(0);
			achievItem[1].SetAchieve(1);
			achievItem[2].SetAchieve(2);
		}
		else if (Globals.Instance.mode == GlobalEnums.eGameMode.FreeStyle)
		{
			achievItem[0].gameObject.SetActive(false);
			achievItem[1].gameObject.SetActive(false);
			achievItem[2].gameObject.SetActive(false);
		}
		else
		{
			// Outside the tutorial and FreeStyle the first item shows dq_id, while the paused
			// setter later shows achiev_0 in that slot.
			achievItem[0].SetAchieve(Globals.Instance.dq_id.val);
			achievItem[1].SetAchieve(Globals.Instance.achiev_1);
			achievItem[2].SetAchieve(Globals.Instance.achiev_2);
		}

		ig_Coins.text = Globals.Instance.coins_count.val.ToString();
		ig_ScoreText.text = TextManager.translate["res_score"] + "0";
		_startLevel = Globals.Instance.start_level;
		_startScore = 0;

		SetIndex();

		foreach(GameObject icn in icnNotif)
		{
			icn.SetActive(IndexUI.GetComponent<IndexScript>().gotNewElement());
		}

		videoWatched = 0; 

		// Starts the one-second delay before the banner ad and the started flag while the game
		// itself begins at once.
		StartCoroutine("waitforinit");
		NewGame();

	}

	IEnumerator waitforinit(){
		yield return new WaitForSeconds(1f);
		PluginScript.Instance.showPub(0);
		this.started = true;
	}
	/// <summary>
	/// Sets up a game from _startLevel and _startScore; it serves the first start, Retry, the
	/// tutorial's switch to Invasion and a continue after a rewarded video.
	/// </summary>
	public void NewGame(){

		if(Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial)
		{
			pMode.text = TextManager.translate["res_tutorial"];
		}
		else{
			pMode.text = TextManager.translate["res_mode" + ((int) Globals.Instance.mode + 1).ToString()];
		}

		//game handling

		if(mode_script != null)
			mode_script.CleanLevel();
		mix_level = _startLevel;
		_score = _startScore;
		_crushed = 0;
		
		// Every ten levels share an environment, so level 23 asks for background index 2.
		currentEnvironnement = BackgroundHandler.Instance.SetBackground(background, _startLevel/10);
		if(SoundEventManager.I.findcfg(AudioCollection.Instance.night).isPlaying){
			SoundEventManager.I.StopLoopNow(AudioCollection.Instance.night);
		}
		// Night comes up on about 15% of games (random value above 0.85); the tutorial uses 0 so
		// it is never night.
		float rand = Globals.Instance.mode != GlobalEnums.eGameMode.Tutorial ? UnityEngine.Random.value : 0;
		Globals.Instance.isNight = rand > 0.85f;
		NightFilter.enabled = Globals.Instance.isNight;
		if (Globals.Instance.playSound.val && Globals.Instance.isNight)
		{
			SoundEventManager.I.PlayLoop(AudioCollection.Instance.night);
		}

		foreach (Image leaf in leafs)
		{
			// The colour (123, 121, 167)/255 tints the leaves to match the night filter; daytime
			// restores white.
			leaf.color = Globals.Instance.isNight ? new Color(123f/255f, 121f/255f, 167f/255f) : Color.white;
		}

		if (Globals.Instance.mode != GlobalEnums.eGameMode.Tutorial && Globals.Instance.mode !=  GlobalEnums.eGameMode.FreeStyle)
		{
			AchievementsManager.I.PrepareInGameChecking(currentEnvironnement, Globals.Instance.isNight);
		}

		SetMode();

		//activate game 

		paused = false;
		over = false;
		adsDisplayed = false;
		lostDisplayed = false;


		InGameUI.enabled = true;
		LostUI.enabled = false;
		UnlockedPanel.SetActive(false);
		PauseUI.enabled = false;
		IndexUI.enabled = false;

		Common.SetMaxY(700);

		// Start first level or anything like that...
		if ((!Globals.Instance.mode.Equals(GlobalEnums.eGameMode.Invasion))
		    && (!Globals.Instance.mode.Equals(GlobalEnums.eGameMode.FreeStyle))
		    && (!Globals.Instance.mode.Equals(GlobalEnums.eGameMode.Tutorial)))
		{
			ChangeLevel();
		}

		InsectSFXManager.instance.Reset();
	}

	/// <summary>
	/// Enables the component for the current mode, stores it in mode_script and starts it with that
	/// mode's tuning values and the carried start score; FreeStyle and Tutorial always start from a
	/// score of 0.
	/// </summary>
	void SetMode(){
		switch(Globals.Instance.mode)
		{
			case GlobalEnums.eGameMode.Invasion:

				Invasion inv = GetComponent<Invasion>();
				mode_script = GetComponent<Invasion>();
				inv.enabled = true;
				inv.Set();
				inv.LoadLevelParametrics(this._startLevel,0.2f,0.2f,10f);
				inv.NewGame(_startScore);

				break;

			case GlobalEnums.eGameMode.TimeAttack:

				TimeAttack time = GetComponent<TimeAttack>();
				mode_script = GetComponent<TimeAttack>();
				time.enabled = true;
				time.Set();
				time.LoadLevelParametrics(this._startLevel, 0.1f, 0.5f, 30f, 1f);
				time.NewGame(_startScore);

				break;

			case GlobalEnums.eGameMode.FreeStyle:

				FreeStyle free = GetComponent<FreeStyle>();
				mode_script = GetComponent<FreeStyle>();
				free.enabled = true;
				free.Set();
				free.LoadLevelParametrics(this._startLevel, 0.8f, 0.8f);
				free.NewGame(0);

				break;

			case GlobalEnums.eGameMode.DefendThePizza:

				DefendThePizza dtp = GetComponent<DefendThePizza>();
				mode_script = GetComponent<DefendThePizza>();
				dtp.enabled = true;
				dtp.Set();
				dtp.LoadLevelParametrics(this._startLevel,0f,0f,10f,1f);
				dtp.NewGame(_startScore);

				break;

			// Mix begins on a FreeStyle component at level 1; the real mode for each level is
			// loaded by LoadMixMode when the banner ends.
			case GlobalEnums.eGameMode.Mix:

				FreeStyle free_mix = GetComponent<FreeStyle>();
				mode_script = GetComponent<FreeStyle>();
				free_mix.enabled = true;
				free_mix.Set();
				free_mix.LoadLevelParametrics(1, 0.8f, 0.8f);
				free_mix.NewGame(0);

				break;

			case GlobalEnums.eGameMode.Tutorial:

				Tutorial tuto = GetComponent<Tutorial>();
				mode_script = GetComponent<Tutorial>();
				tuto.enabled = true;
				tuto.Set();
				tuto.LoadLevelParametrics(0, 0.8f, 2f);
				tuto.NewGame(0);

				break;
		}
	}

	/// <summary>
	/// Adds the outgoing mode's score and kills to the Mix totals, then turns the mode components
	/// off so only the newly chosen one runs.
	/// </summary>
	void LoadMixMode(bool set = true){
		if (mode_script != null)
		{
			_score += mode_script.score;
			_crushed += mode_script.crushed;
		}

		GetComponent<Invasion>().enabled = false;
		GetComponent<TimeAttack>().enabled = false;
		GetComponent<DefendThePizza>().enabled = false;
		GetComponent<FreeStyle>().enabled = false;

		// Random.Range(0,3) gives 0, 1 or 2 and is redrawn while it equals lastMode, so two levels
		// in a row never use the same mode; the value is then read as a mode and matched against
		// the three cases.
		int rand = 0;
		do{
			rand = UnityEngine.Random.Range(0,3);
		}while(rand == (int)lastMode);
		switch((GlobalEnums.eGameMode)rand)
		{
		case GlobalEnums.eGameMode.Invasion:

			Invasion inv = GetComponent<Invasion>();
			mode_script = GetComponent<Invasion>();
			inv.enabled = true;
			inv.Set();
			// Unlike SetMode, each case here starts the mode at score 0, loads mix_level's tuning
			// and moves straight on with NextLevel, because the Mix score is kept in _score.
			inv.NewGame(0);
			inv.LoadLevelParametrics(mix_level,0.2f,0.2f,10f);
			inv.NextLevel();
			lastMode = GlobalEnums.eGameMode.Invasion;

			break;

		case GlobalEnums.eGameMode.TimeAttack:

			TimeAttack time = GetComponent<TimeAttack>();
			mode_script = GetComponent<TimeAttack>();
			time.enabled = true;
			time.Set();
			time.NewGame(0);
			time.LoadLevelParametrics(mix_level, 0.1f, 0.5f, 30f, 1f);
			time.NextLevel();
			lastMode = GlobalEnums.eGameMode.TimeAttack;

			break;

		case GlobalEnums.eGameMode.DefendThePizza:

			DefendThePizza dtp = GetComponent<DefendThePizza>();
			mode_script = GetComponent<DefendThePizza>();
			dtp.enabled = true;
			dtp.Set();
			dtp.NewGame(0);
			dtp.LoadLevelParametrics(mix_level,0,0,10f,1f);
			dtp.NextLevel();
			lastMode = GlobalEnums.eGameMode.DefendThePizza;

			break;
		}
	}

	void Update () {

		// Back/Escape leaves to the menu once the game is over, otherwise toggles pause, except
		// while a tutorial pop-up is open.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(over){
				ReturnMenu();
			}else{
				if(Globals.Instance.mode != GlobalEnums.eGameMode.Tutorial){
					PauseGame();
				}
				else
				{
					if (!GameObject.FindObjectOfType<Tutorial>().PopUpDisplayed)
					{
						PauseGame();
					}
				}
			}
		}


		// Nothing else runs while paused or over, including the banner timer and the game loop.
		if(paused || over)
			return;

		//Gestion du next level
		if(NextUI.enabled){
			startDisplay += Time.deltaTime;
			if(startDisplay >= 1.5f){
				LaunchLevel();
			}
			return;
		}

		currentState = mode_script.Gameloop();
		if(Globals.Instance.mode.Equals(GlobalEnums.eGameMode.Mix)){
			// In Mix the displayed score is the banked total from earlier levels plus the current
			// mode's score.
			ig_ScoreText.text = TextManager.translate["res_score"] + (mode_script.score + _score).ToString();
		}else{
			ig_ScoreText.text = TextManager.translate["res_score"] + (mode_script.score).ToString();
		}

		// The tutorial shows its own coin count rather than the saved total.
		ig_Coins.text = Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial ? mode_script.coins.ToString() : Globals.Instance.coins_count.val.ToString();

		if(currentState.Equals(GlobalEnums.eGameState.Pause))
			return;

		if(currentState.Equals(GlobalEnums.eGameState.Lost)){
			Lost();
		}
		
		// A Win state ends the tutorial: the game becomes Invasion, the tutorial component is
		// turned off and mode_script is cleared so NewGame skips CleanLevel, then new Invasion
		// achievements are chosen, stored and shown before a fresh game starts.
		if (currentState.Equals(GlobalEnums.eGameState.Win))
		{
			PluginScript.Instance.track("Game/" + Globals.Instance.mode + "/End");
			Globals.Instance.mode = GlobalEnums.eGameMode.Invasion;
			GetComponent<Tutorial>().enabled = false;
			mode_script = null;

			int[] checkAchiev = AchievementsFactory.I.GetAchievementsMenu(3, GlobalEnums.eGameMode.Invasion);

			achievItem[0].SetAchieve(checkAchiev[0]);
			achievItem[1].SetAchieve(checkAchiev[1]);
			achievItem[2].SetAchieve(checkAchiev[2]);

			Globals.Instance.achiev_0 = checkAchiev[0];
			Globals.Instance.achiev_1 = checkAchiev[1];
			Globals.Instance.achiev_2 = checkAchiev[2];


			lostAchievItem[0].SetAchieve(checkAchiev[0]);
			lostAchievItem[1].SetAchieve(checkAchiev[1]);
			lostAchievItem[2].SetAchieve(checkAchiev[2]);

			PluginScript.Instance.track("Game/" + Globals.Instance.mode + "/Start/" + Globals.Instance.start_level.ToString("0000"));
			NewGame();
		}
		
		if(currentState.Equals(GlobalEnums.eGameState.NextLevel)){
			ChangeLevel();
		}
		
		// Bonus drag, active only after SetBonus: the bonus follows a single finger and is acted
		// on when that finger lifts.
		if (Input.touchCount == 1) {
			if(dragging){
				if(Input.touches[0].phase == TouchPhase.Moved)
				{
					i_bonus.transform.position = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
				}else if(Input.touches[0].phase == TouchPhase.Ended){
					// Releasing within 0.2 world units of where the drag began cancels it: the
					// bonus is marked deleted and one unit is refunded to its button.
					if (Common.isInCircle(Camera.main.ScreenToWorldPoint(Input.mousePosition), bonus_start, 0.2f))
					{
						i_bonus.Deleted = true;
						dragging = false;
						currentButton.Refund(1);
						if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial)
						{
							GetComponent<Tutorial>().DisplayPopUp(false);
						}
						return;
					}

					i_bonus._bonus.TapBonus(Camera.main.ScreenToWorldPoint(Input.mousePosition));
					dragging = false;

					// During tutorial levels 5 to 8 the tutorial is told a bonus was used and,
					// unless one was already dropped, waits for the next bonus.
					if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial && mode_script.level >= 5 && mode_script.level < 9)
					{
						GetComponent<Tutorial>().bonusClicked = true;
						if (!GetComponent<Tutorial>().bonus_dropped)
						{
							StartCoroutine(GetComponent<Tutorial>().WaitForBonus());
						}
					}
				}
			}
		}
	}

	void LateUpdate()
	{
		inGameCS.enabled    = InGameUI.enabled;
		lostCS.enabled      = LostUI.enabled;
		PauseCS.enabled     = PauseUI.enabled;
		IndexCS.enabled     = IndexUI.enabled;
		nextUICS.enabled    = NextUI.enabled;
	}

	void	Win(){
		over = true;
	}

	/// <summary>
	/// Toggles pause: time stops at once, the level reached is tracked and saved as the mode's max
	/// level if higher, the pause panel animations move in or out, and the canvases are swapped by
	/// waitForAnim.
	/// </summary>
	public void PauseGame(){
		paused = !paused;
		if(paused){
			// Mix is playing mix_level - 1; for example after level 1 launches mix_level is 2, so
			// the pause reports 1.
			int levelpause = Globals.Instance.mode == GlobalEnums.eGameMode.Mix ? mix_level - 1 : mode_script.level;
			PluginScript.Instance.track("Game/" + Globals.Instance.mode + "/Pause/" + levelpause.ToString("0000"));
			UpdateIndex();
			if(Globals.Instance.max_level[Globals.Instance.mode.ToString()] < levelpause)
			{
				Globals.Instance.max_level[Globals.Instance.mode.ToString()] = levelpause; 
			}
		}
		Time.timeScale = paused ? 0 : 1;

		// Canvases swap in the coroutine so the pause panel stays visible while its move-out
		// animation plays on resume.
		StartCoroutine(waitForAnim());

		SetPLevel(Globals.Instance.mode.Equals(GlobalEnums.eGameMode.Mix) ? mix_level - 1 : mode_script.level);

		//actif des decors de panel pause
		foreach(GameObject icn in icnNotif)
		{
			icn.SetActive(IndexUI.GetComponent<IndexScript>().gotNewElement());
		}

		//open uis
		foreach(GEAnim anim in pAnims)
		{
			if(anim.gameObject.activeSelf){
				if(paused)
					anim.MoveIn();
				else
					anim.MoveOut();
			}
		}
	}

	/// <summary>
	/// Waits 0 seconds when pausing and 1.5 seconds when resuming, then swaps the pause and in-game
	/// canvases and passes the pause state to the mode script, achievements and insect sounds.
	/// </summary>
	IEnumerator waitForAnim(){
		yield return new WaitForSeconds(paused ? 0 : 1.5f);

		PauseUI.enabled = paused;
		InGameUI.enabled = !paused;

		mode_script.SetPause(paused,false);
		AchievementsManager.I.Pause(paused);

		if(Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial)
		{
			// The tutorial overlay hides while the pause panel is shown; its insect sounds follow
			// the pop-up state rather than the pause state.
			TutoUI.enabled = !PauseUI.enabled;
			InsectSFXManager.instance.PauseAll(GetComponent<Tutorial>().PopUpDisplayed);
		}
		else
		{
			InsectSFXManager.instance.PauseAll(paused);
		}
	}

	/// <summary>
	/// Freezes the mode script, sets the background for the coming level and shows the level
	/// banner; the level itself starts in LaunchLevel when Update's timer runs out.
	/// </summary>
	void	ChangeLevel(){
		if(Globals.Instance.mode == GlobalEnums.eGameMode.Mix)
		{
			FeedbackPanel.SetActive(false);
		}
		mode_script.SetPause(true,true);

		int currentLevel = Globals.Instance.mode.Equals(GlobalEnums.eGameMode.Mix) ? mix_level : mode_script.level;

		currentEnvironnement = BackgroundHandler.Instance.SetBackground(background, currentLevel / 10, true);
		AchievementsManager.I.SetEnvironnement(currentEnvironnement);
		NextUI.enabled = true;

		// Mix shows mix_level, which LaunchLevel raises only after the banner, so the banner names
		// the level about to be played.
		nl_level.text = TextManager.translate["res_level"].Replace("%1s",(Globals.Instance.mode.Equals(GlobalEnums.eGameMode.Mix) ? mix_level : mode_script.level).ToString());

		startDisplay = 0;

		// A bonus still being dragged when the level ends is cancelled and refunded, as on a
		// cancelled drop.
		if(dragging){
			i_bonus.Deleted = true;
			dragging = false;
			currentButton.Refund(1);
		}

	}

	/// <summary>
	/// Ends the banner: Mix loads a new random mode and then raises mix_level, while other modes
	/// just advance their own level.
	/// </summary>
	void	LaunchLevel()
	{
		if (Globals.Instance.mode.Equals(GlobalEnums.eGameMode.Mix))
		{
			FeedbackPanel.SetActive(true);
			LoadMixMode();
			mix_level++;
			NotificationsScript.Instance.LevelUpMixNotif(lastMode);
		}
		else
		{
			mode_script.NextLevel();
		}

		//after
		NextUI.enabled = false;
		InsectSFXManager.instance.Reset();

	}

	/// <summary>
	/// Ends a run and may be called more than once per loss: first, when a video can still be
	/// offered, it only prepares the end screen and opens the offer; a later call from a cancel,
	/// skip or failure shows the end screen, sound, leaderboard and counters.
	/// </summary>
	void	Lost(){

		UpdateIndex();

		over = true;
		InGameUI.enabled = false;
		LostUI.enabled = true;

		// The Mix totals take the last mode's score only on the first call, so repeated calls do
		// not count it twice.
		if(Globals.Instance.mode.Equals(GlobalEnums.eGameMode.Mix) && !adsDisplayed && !lostDisplayed)
		{
			_score += mode_script.score;
			_crushed += mode_script.crushed;
		}

		// Mix reports the banked totals and mix_level - 1; other modes report the mode script's
		// own values.
		int currscore = Globals.Instance.mode.Equals(GlobalEnums.eGameMode.Mix) ? _score : mode_script.score;
		int currlevel = Globals.Instance.mode.Equals(GlobalEnums.eGameMode.Mix) ? mix_level - 1 : mode_script.level;
		int currcrushed = Globals.Instance.mode.Equals(GlobalEnums.eGameMode.Mix) ? _crushed : mode_script.crushed;

		if(Globals.Instance.record[Globals.Instance.mode.ToString()] < currscore)
		{
			Globals.Instance.record[Globals.Instance.mode.ToString()] = currscore; 
		}
		if(!adsDisplayed && !lostDisplayed)
			ls_CollectedCoins.text = Globals.Instance.coins_count.val.ToString();
		// Reaching a level past the saved max stores it, and SetUnlocked may also award the
		// new-place bonus.
		if(Globals.Instance.max_level[Globals.Instance.mode.ToString()] < currlevel)
			SetUnlocked(currlevel);


		
		InsectSFXManager.instance.Stop();

		// A dq_id above -1 takes the first slot; otherwise achiev_0 is shown.
		lostAchievItem[0].SetAchieve(Globals.Instance.dq_id.val > -1 ? Globals.Instance.dq_id.val : Globals.Instance.achiev_0);
		lostAchievItem[1].SetAchieve(Globals.Instance.achiev_1);
		lostAchievItem[2].SetAchieve(Globals.Instance.achiev_2);

		AchievementsManager.I.EndOfGame();

		mode_script.EndGame();
		// A rewarded video is offered at most once per loss and while fewer than three have been
		// watched in this run.
		if (videoWatched < 3 && Advertisement.isReady() && !adsDisplayed)
		{
			//fade
			foreach(GEAnim anim in ls_anims)
			{
				// Panels that fade in are set to alpha 0 and every panel goes back to its start
				// position, so the end screen stays hidden behind the offer.
				if(anim.m_FadeIn.Enable){
					anim.GetComponent<Image>().color = new Color(47f/255f, 52f/255f, 92f/255f, 0f);
				}
				anim.transform.position = anim.m_MoveIn.BeginPos;
			}
			Debug.Log("viewDemo");
			adsDisplayed = true;
			ViewUnityAds(true);
		}
		else if(!lostDisplayed)
		{
			foreach(GEAnim anim in ls_anims)
			{
				anim.transform.position = anim.m_MoveIn.BeginPos;
				anim.MoveIn();
			}
			lostDisplayed = true;

			// The extra-time button looks grey when no video is ready.
			if(Advertisement.isReady()){

				adsButton.image.color = Color.white;
				icnAds.color = Color.white;
			}
			else{
				adsButton.image.color = Color.gray;
				icnAds.color = Color.gray;
			}

			// Score and kills start at 0 and count up in WaitForEndGame.
			ls_ScoreText.text = TextManager.translate["res_score"] + 0;
			ls_KilledText.text = TextManager.translate["res_killedInsect"] + 0;

			if (Globals.Instance.playMusic.val)
			{
				SoundEventManager.I.StopLoopNow(AudioCollection.Instance.ig_music);
				if (Globals.Instance.isNight)
				{
					SoundEventManager.I.StopLoopNow(AudioCollection.Instance.night);
				}
			}

			if (Globals.Instance.playSound.val){
				SoundEventManager.I.Play(AudioCollection.Instance.end_jingle);
				SoundEventManager.I.PlayLoop(AudioCollection.Instance.night);
			}

			CloudManager.Instance.commitSnapshot();
			PluginScript.Instance.track("Game/" + Globals.Instance.mode + "/End/" + currlevel.ToString("0000"));
			string lb = string.Empty;
			// FreeStyle and Tutorial match no case, so lb keeps its initial value for them.
			switch(Globals.Instance.mode)
			{
			case GlobalEnums.eGameMode.DefendThePizza:
				lb = Globals.Instance.lb_dtp;
				break;
			case GlobalEnums.eGameMode.Invasion:
				lb = Globals.Instance.lb_inv;
				break;
			case GlobalEnums.eGameMode.TimeAttack:
				lb = Globals.Instance.lb_ta;
				break;
			case GlobalEnums.eGameMode.Mix:
				lb = Globals.Instance.lb_mix;
				break;
			}
			if(PluginScript.Instance.isSignedIn())
			{
				PluginScript.Instance.submitScore(lb, currscore);
			}
			StartCoroutine(WaitForEndGame(currcrushed, currscore));

			
		}
	}

	/// <summary>
	/// After a two-second pause, counts the kill and score labels up to their final values.
	/// </summary>
	IEnumerator WaitForEndGame(int killed, int score){
		yield return new WaitForSeconds(2f);
		ls_KilledText.GetComponent<TextIncrementAnim>().StartAnim(killed, false, true);
		ls_ScoreText.GetComponent<TextIncrementAnim>().StartAnim(score, true, false);
	}

	// Set d'affichage des labels score 
	void SetLabelScore(int record, int maxlevl)
	{

	}

	/// <summary>
	/// Stores level as the new max and, when it falls in a later block of ten than the previous
	/// max, awards 100 coins and names the new place; for example a max of 17 and a level of 23
	/// give blocks 1 and 2, so the text uses res_place3 and 20.
	/// </summary>
	void SetUnlocked(int level)
	{
		int previousMaxLevel = Globals.Instance.max_level[Globals.Instance.mode.ToString()];
		Globals.Instance.max_level[Globals.Instance.mode.ToString()] = level;
		if (previousMaxLevel/10 == level/10)
		{
			return;
		}

		UnlockedPanel.SetActive(true);

		Globals.Instance.coins_count.val += 100;
		ls_CollectedCoins.GetComponent<TextIncrementAnim>().StartAnim(100, false, false);

		string env = TextManager.translate["res_newplace"];
		// Place names repeat every five blocks: (level/10 % 5) + 1 picks one of five place
		// strings.
		env = env.Replace("%1s", TextManager.translate["res_place" + ((level/10 % 5) + 1)]);
		env = env.Replace("%2s", ((level/10) * 10).ToString());
		env = env.Replace("%3s", "</color>");
		ls_UnlockedText.text = "<color=cyan>" + env;
	}
	
	// Retour état menu initial
	public void ReturnMenu(){
		PluginScript.Instance.hidePub(0);
		int levelreturn = Globals.Instance.mode == GlobalEnums.eGameMode.Mix ? mix_level : mode_script.level;
		if(over)
		{
			PluginScript.Instance.track("Game/" + Globals.Instance.mode + "/quitfromend/" + levelreturn.ToString("0000"));
		}
		else
		{
			PluginScript.Instance.track("Game/" + Globals.Instance.mode + "/quitfrompause/" + levelreturn.ToString("0000"));
		}
		AchievementsManager.I.EndOfGame();
		Globals.Instance.currentLoadingScene = "Home";
		Application.LoadLevel("Loading");
		Time.timeScale = 1;
		if (Globals.Instance.playMusic.val){
			SoundEventManager.I.StopLoopNow(AudioCollection.Instance.ig_music);
		}
		SoundEventManager.I.StopLoopNow(AudioCollection.Instance.night);
		InsectSFXManager.instance.Stop();
		Globals.Instance.double_coins = false;
	}

	/// <summary>
	/// A retry is a new run: start level and score go back to the chosen start and the count of
	/// watched videos is cleared.
	/// </summary>
	public void Retry() {
		_startLevel = Globals.Instance.start_level;
		_startScore = 0;
		PluginScript.Instance.track("Game/" + Globals.Instance.mode + "/Retry/" + _startLevel.ToString("0000"));
		Globals.Instance.double_coins = false;
		videoWatched = 0;
		NewGame();
	}

	//UI imbricated methods

	/// <summary>
	/// Displaies the combo.
	/// </summary>
	/// <param name="pos">Position of the text in screen.</param>
	 
	public void DisplayCombo(Transform pos){
		// Nothing is shown when there is no combo.
		if(mode_script.combo == 0)
			return;
		GameObject comboItem = Instantiate(comboUI);
		comboItem.transform.SetParent(InGameUI.gameObject.transform);
		// Placed as first child so the combo text is drawn behind the rest of the in-game UI, and
		// offset 0.1 units from the hit position.
		comboItem.transform.SetAsFirstSibling();
		comboItem.GetComponent<RectTransform>().localScale = Vector3.one;
		Vector2 position = pos.position;
		position.x = position.x + 0.1f;
		position.y = position.y + 0.1f;
		comboItem.transform.position = position;
		comboItem.GetComponent<ComboAnim>().SetCombo(mode_script.combo);

		AchievementsManager.I.CheckCombo(mode_script.combo);
	}

	/// <summary>
	/// Starts a bonus drag; from then on Update moves and drops the bonus.
	/// </summary>
	public void SetBonus(Bonus bonus, Vector3 pos, float radius, BonusButton button){
		i_bonus = bonus;
		bonus_start = pos;
		dragging = true;
		currentButton = button;
	}

	void SetPLevel(int level){
		if(Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial)
		{
			pLevel.gameObject.SetActive(false);
			return;
		}
		// For example level 37 shows res_place4 followed by " - 37"; FreeStyle shows only the
		// place name.
		pLevel.text = (TextManager.translate["res_place" + ((level/10) % 5 + 1)]) + (Globals.Instance.mode == GlobalEnums.eGameMode.FreeStyle ? "" : (" - " + level.ToString()));
	}

	void UpdateIndex(){
		IndexUI.GetComponent<IndexScript>().UpdateAchievement();
		IndexUI.GetComponent<IndexScript>().UpdatePokedex();
	}

	void SetIndex(){
		IndexUI.GetComponent<IndexScript>().LoadAchievement();
		IndexUI.GetComponent<IndexScript>().LoadPokedex();
	}

	/// <summary>
	/// Turns off raycasting on the pause and end canvases so taps on the index do not reach the
	/// panels behind it; BackFromIndex turns it back on.
	/// </summary>
	public void GoToIndex(){
		IndexUI.enabled = true;
		PauseUI.GetComponent<GraphicRaycaster>().enabled = false;
		LostUI.GetComponent<GraphicRaycaster>().enabled = false;
	}

	public void BackFromIndex(){
		IndexUI.enabled = false;
		PauseUI.GetComponent<GraphicRaycaster>().enabled = true;
		LostUI.GetComponent<GraphicRaycaster>().enabled = true;
		//actif des decors de panel pause
		foreach(GameObject icn in icnNotif)
		{
			// The notification icons show while the index has an element marked new.
			icn.SetActive(IndexUI.GetComponent<IndexScript>().gotNewElement());
		}
	}
	
	/// <summary>
	/// Opens a pop-up that fills the end canvas: a notice if no video is ready, a yes/no extra-time
	/// offer while fewer than three videos have been watched, otherwise a notice that the limit is
	/// reached.
	/// </summary>
	public void ViewUnityAds(bool fromGame = false)
	{
		int levelloose = Globals.Instance.mode == GlobalEnums.eGameMode.Mix ? mix_level : mode_script.level;
		PluginScript.Instance.track("Game/" + Globals.Instance.mode + "/UnityAds/" + levelloose.ToString("0000"));
		GameObject popUp = Instantiate(Globals.Instance.PopUpPrefab);
		RectTransform popRect = popUp.GetComponent<RectTransform>();
		popRect.SetParent(LostUI.transform);
		popRect.localScale       = Vector3.one;
		popRect.localPosition    = Vector3.zero;
		popRect.offsetMax = Vector2.zero;
		popRect.offsetMin = Vector2.zero;
		if (!Advertisement.isReady())
		{
			popUp.GetComponent<PopUpScript>().InitPopUpSingle(TextManager.translate["res_UnityAds_moretime_title"], TextManager.translate["res_UnityAds_novideoavaible"], TextManager.translate["res_next"]);
			return;
		}
		
		if (videoWatched < 3)
		{
			string[] buttonLabels = {TextManager.translate["res_quit_yes"], TextManager.translate["res_quit_no"]}; 
			UnityAction[] actions = new UnityAction[2];
			actions[0] = () => ShowAds();
			actions[1] = () => CancelAds();
			
			popUp.GetComponent<PopUpScript>().InitPopUpDouble(TextManager.translate["res_UnityAds_moretime_title"], TextManager.translate["res_UnityAds_moretime_desc"], buttonLabels, actions, fromGame);
		}else{
			popUp.GetComponent<PopUpScript>().InitPopUpSingle(TextManager.translate["res_UnityAds_moretime_title"], TextManager.translate["res_UnityAds_moretime_max"], TextManager.translate["res_next"]);
		}
	}

	/// <summary>
	/// Plays the rewarded video with the game paused; the result comes back through continueAds.
	/// </summary>
	public void ShowAds()
	{
		ShowOptions options = new ShowOptions();
		options.pause = true;
		options.resultCallback = continueAds;
		
		Advertisement.Show("rewardedVideoZone", options);
	}

	/// <summary>
	/// Declining the offer runs Lost again, and since adsDisplayed is set it now shows the end
	/// screen.
	/// </summary>
	public void CancelAds()
	{
		Lost();
	}

	/// <summary>
	/// A finished video continues the run from the level and score reached, counting one more
	/// watched video; a skipped or failed one falls back to the end screen when it came from the
	/// loss offer.
	/// </summary>
	public void continueAds(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished :
			PluginScript.Instance.track("unityads/moretime/videofinished/");
			_startLevel = mode_script.level;
			_startScore = Globals.Instance.mode == GlobalEnums.eGameMode.Mix ? this._score : mode_script.score;
			videoWatched += 1;
			NewGame();
			break;
		case ShowResult.Skipped :
			if(adsDisplayed)
			{
				Lost();
			}
			PluginScript.Instance.track("unityads/moretime/videoskipped/");
			break;
		case ShowResult.Failed :
			if(adsDisplayed)
			{
				Lost();
			}
			PluginScript.Instance.track("unityads/moretime/videofailed/");
			break;
		}
	}

	/// <summary>
	/// When the app goes to the background during a started, unfinished game, paused is forced off
	/// first so PauseGame's toggle always ends paused.
	/// </summary>
	void OnApplicationPause(bool focusStatus){
		if(focusStatus && !over && started){
			paused = false;
			PauseGame();
		}
	}

}
