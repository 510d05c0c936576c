/*
 * Runs a scripted tutorial as a level counter from 1 to 9. Popups, score callbacks and timed
 * coroutines move the counter forward, and each level has its own step. Every popup pauses the
 * game through SetPause and PopUpDisplayed. Its OK button calls Continue, which either resumes
 * play or schedules the next step; the ladybug popup uses OK instead. Levels 5 to 8 add coins and
 * point a cursor and a round mask at one of four buttons until bonusClicked is set. At level 9 the
 * insects are flown off screen, a final popup is shown, and Continue sets over so that Gameloop
 * reports a win.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Tutorial : GameMode {

	/// <summary>
	/// Counters set in NewGame; insectsCount grows on each SpawnInsect and AddInsect call.
	/// </summary>
	int maxInsects;
	int insectsCount;
	int nextLevel;
	int spawnedInsect;
	float lastLevelChange;
	float stepLevel;
	/// <summary>
	/// Once a GoldBeatle has spawned, SpawnInsect rerolls any later gold pick. NewGame does not
	/// clear this flag.
	/// </summary>
	bool golden_spawned;

	public Text scoreLabel;
	public Image percentageBar;
	public Image percentageBar2;
	public Image icon;
	public Canvas tutoUI;
	public Text pluscoins;
	public GameObject first_coins;
	public Camera mask_camera;

	/// <summary>
	/// Set by a nice touch at level 2, and required before level 2 can advance.
	/// </summary>
	bool coinscollected;
	/// <summary>
	/// Update does nothing until the level 1 popup sets this.
	/// </summary>
	bool first_popup;
	public bool canCollect;

	GameObject first_fly;
	GameObject first_ladybug;

	public bool bonus_dropped;
	/// <summary>
	/// Keeps the coin reward of levels 5 to 8 to one payment per level. WaitForBonus clears it when
	/// the level rises, and Continue clears it at level 4.
	/// </summary>
	bool coins_already_given;
	public bool PopUpDisplayed;
	public Image cursor;
	public GameObject btn_1;
	public GameObject btn_2;
	public GameObject btn_3;
	public GameObject btn_4;
	public SpriteDeformee round_mask;
	bool _bonusClicked;
	public Camera thisCam;
	public Camera circleCam;
	public GameObject todisplay;
	/// <summary>
	/// Setting true hides both the mask and the cursor. Setting false shows them again, which is
	/// why DisplayPopUp assigns false after placing them.
	/// </summary>
	public bool bonusClicked {
		get { return _bonusClicked; }
		set { _bonusClicked = value; round_mask.gameObject.SetActive( !_bonusClicked ); cursor.enabled = !_bonusClicked; }
	}

    public override void Set()
    {
        base.Set();
        tutoUI.enabled = true;
		canCollect = false;
		scoreLabel.enabled = false;
		percentageBar.enabled = false;
		percentageBar2.enabled = false;
		icon.enabled = false;
    }

	/// <summary>
	/// The base call runs first, then the spawn range is written again here.
	/// </summary>
	public override void LoadLevelParametrics(int wave, float minFreq, float maxFreq) {
		base.LoadLevelParametrics (wave, minFreq, maxFreq);
		minSpawnFreq = minFreq;
		maxSpawnFreq = maxFreq;
	}

	/// <summary>
	/// Same as the override, and also stores stepLevel.
	/// </summary>
	public void LoadLevelParametrics(int wave, float minFreq, float maxFreq, float scLevel) {
		base.LoadLevelParametrics (wave, minFreq, maxFreq);
		stepLevel = scLevel;
		minSpawnFreq = minFreq;
		maxSpawnFreq = maxFreq;
	}

	/// <summary>
	/// Starts at level 1. NextLevel then schedules the first popup 1.5 seconds later, and coins are
	/// cleared afterwards.
	/// </summary>
	public override void NewGame(int _s = 0){
		base.NewGame (_s);
		insectsCount = 0;
		maxInsects = 30;
		level = 1;
		coinscollected = false;
		first_popup = false;
		NextLevel ();
		coins = 0;
	}

	/// <summary>
	/// At least one insect is kept on screen. Timed spawns happen only at levels 3 to 8: a roll of
	/// 0 to 89 (90%) gives a fly, 90 to 99 a ladybug. Example: with a range of 1 to 3 and a spawn
	/// at t=10, nextSpawn lands between 11 and 13. Between spawns lastSpawn grows by deltaTime
	/// until it reaches nextSpawn.
	/// </summary>
	public override GlobalEnums.eGameState Gameloop(){
		if (over)
			return GlobalEnums.eGameState.Win;
		if (pause)
			return GlobalEnums.eGameState.Normal;

		if(sp_insects.Count < 1) SpawnFly();

		if(lastSpawn >= nextSpawn && level > 2 && level < 9){
			int rand = Random.Range (0, 100);
			if (rand < 90) {
				SpawnFly ();
			} else {
				SpawnLadyBug();
			}
			lastSpawn = Time.timeSinceLevelLoad;
			nextSpawn = lastSpawn + Random.Range(minSpawnFreq, maxSpawnFreq);
		}else{
			lastSpawn += Time.deltaTime;
		}
		return GlobalEnums.eGameState.Normal;
	}

	/// <summary>
	/// Removes the whole insect pool by destroying its root object.
	/// </summary>
	public override void EndGame(){
		over = true;
		Destroy(sp_insects.Root);
	}

	/// <summary>
	/// Starts the step for the current level. Every level of 5 or more goes to WaitForBonus.
	/// </summary>
	public override void NextLevel(){
		switch (level) {
		case 1:
			StartCoroutine (WaitForPopup(1.5f));
			break;
		case 2:
			StartCoroutine (WaitForPopup(1f));
			break;
		case 3:
			SpawnFly ();
			StartCoroutine(WaitForPopup(2f));
			break;
		case 4:
			SpawnLadyBug();
			break;
		default:
			StartCoroutine (WaitForBonus ());
			break;
		}
	}

	/// <summary>
	/// Updates are frozen while the bonus highlight mask is active.
	/// </summary>
	protected override void Update(){
		if (!first_popup)
			return;

		if (round_mask.gameObject.activeSelf)
			return;
		base.Update ();
		SetGui ();
		sp_insects.Update();
	}

	/// <summary>
	/// Because &amp;&amp; binds tighter than ||, the test reads (level 1 and one touch) or (level 2
	/// and coins collected). A miss (touched 0) at level 3 or above only brings a new fly. Any
	/// other nice touch opens the ladybug popup.
	/// </summary>
	public override void SetScore(bool isNice, bool isShadow, int touched = 1, int r = 0){
		if (isNice && level == 2) {
			coinscollected = true;
		}
		if (level == 1 && touched == 1 || (level == 2 && coinscollected)) {
			level++;
			NextLevel();
			return;
		}
		if (touched == 0 && level >= 3) {
			SpawnFly ();
			return;
		}

		if (isNice && touched >= 1)
			DisplayPopUp (true);
	}

	/// <summary>
	/// Pausing hides the mask. Unpausing shows it again only at levels 5 to 8 while the bonus has
	/// not been clicked. DisplayPopUp calls this before it sets PopUpDisplayed, so the base pause
	/// still applies.
	/// </summary>
	public override void SetPause(bool pausing, bool _l = false){
		if (pausing && round_mask.gameObject.activeSelf) {
			round_mask.gameObject.SetActive( !pausing );
		} else if (!pausing && level > 4 && level < 9 && !_bonusClicked ){
			round_mask.gameObject.SetActive( !pausing );
		}

		if (PopUpDisplayed)
			return;
		base.SetPause (pausing);
	}

	protected override void SetGui(){
	}
	
	/// <summary>
	/// Builds a weighted pick list with each type repeated floor(rate) times. Example: Fly 3.7 and
	/// Ant 1 give [Fly, Fly, Fly, Ant], so a fly is picked 3 times in 4.
	/// </summary>
	public override void SpawnInsect(){		
		//different kind of insect
		List<GlobalEnums.eInsectType> weightedTypes = new List<GlobalEnums.eInsectType>();
		foreach (KeyValuePair<GlobalEnums.eInsectType, float> rate in rates) {
			for(int i=0; i<Mathf.FloorToInt(rate.Value); i++){
				weightedTypes.Add(rate.Key);
			}
		} 
		
		Insect ins = sp_insects.Allocate();
		ins.gameObject.transform.localPosition = Common.GetOffScreenCoordinate();
		int rand = Random.Range(0, weightedTypes.Count);

		//this is a hack => when we direcly set the level to 5 the first time (death happeened in level 4), golden beatle never spawned... 
		if(weightedTypes[rand].Equals(GlobalEnums.eInsectType.GoldBeatle) && golden_spawned){
			while(weightedTypes[rand].Equals(GlobalEnums.eInsectType.GoldBeatle))
				rand = Random.Range(0, weightedTypes.Count);
		}

		switch(weightedTypes[rand]){
		case GlobalEnums.eInsectType.Fly:	//fly
			ins.EnableProperScript(ins.gameObject, GlobalEnums.eInsectType.Fly, 6, 6, GlobalEnums.eBehavior.CurvingBezier, 1, false);
			break;
		case GlobalEnums.eInsectType.BigFly:	//Big fly
			ins.EnableProperScript(ins.gameObject, GlobalEnums.eInsectType.BigFly, 6, 6, GlobalEnums.eBehavior.CurvingBezier, 1, false);
			break;
		case GlobalEnums.eInsectType.Ant:	//ant
			ins.EnableProperScript(ins.gameObject, GlobalEnums.eInsectType.Ant, 9, 9, GlobalEnums.eBehavior.CurvingBezier, 1, false);
			break;

		case GlobalEnums.eInsectType.Beatle:	//beatle
			ins.EnableProperScript(ins.gameObject, GlobalEnums.eInsectType.Beatle, 6, 6, GlobalEnums.eBehavior.CurvingBezier, 2, false);
			break;
		case GlobalEnums.eInsectType.BigSpider:	//big spider
			ins.EnableProperScript(ins.gameObject, GlobalEnums.eInsectType.BigSpider, 4.5f, 4.5f, GlobalEnums.eBehavior.CurvingBezier, 1, false);
			break;
		case GlobalEnums.eInsectType.Cockroach:	//cockroach
			ins.EnableProperScript(ins.gameObject, GlobalEnums.eInsectType.Cockroach, 6.5f, 6.5f, GlobalEnums.eBehavior.CurvingBezier, 1, false);
			break;
		case GlobalEnums.eInsectType.Caterpillar:	//caterpillar
			ins.EnableProperScript(ins.gameObject, GlobalEnums.eInsectType.Caterpillar, 1.5f, 1.5f, GlobalEnums.eBehavior.CurvingBezier, 1, false);
			break;
		case GlobalEnums.eInsectType.GoldBeatle: //golden beatle ;)
			ins.EnableProperScript(ins.gameObject, GlobalEnums.eInsectType.GoldBeatle, 6, 6, GlobalEnums.eBehavior.CurvingBezier, 3, false);
			golden_spawned = true;
			break;
		}
		
		// Refreshes the pool after the new insect is set up.
		sp_insects.Update();

		insectsCount++;
	}

	/// <summary>
	/// Spawns no fly at level 9 or above, nor when the pool holds more than 15. The level 1 fly is
	/// kept as first_fly.
	/// </summary>
	void SpawnFly(){
		if (level >= 9 || sp_insects.Count > 15)
			return;
		Insect ins = sp_insects.Allocate();
		ins.gameObject.transform.localPosition = Common.GetOffScreenCoordinate();
		if (level == 1)
			first_fly = ins.gameObject;

		ins.EnableProperScript(ins.gameObject, GlobalEnums.eInsectType.Fly, 6, 6, GlobalEnums.eBehavior.CurvingBezier, 1, false);


	}

	/// <summary>
	/// The ladybug spawned at level 4 is kept, and the popup explaining it follows 2 seconds later.
	/// </summary>
	void SpawnLadyBug(){
		Insect ins = sp_insects.Allocate();
		ins.gameObject.transform.localPosition = Common.GetOffScreenCoordinate();
		ins.EnableProperScript(ins.gameObject, GlobalEnums.eInsectType.LadyBug, 6, 6, GlobalEnums.eBehavior.CurvingBezier, 1, false);
		if (level == 4) {
			first_ladybug = ins.gameObject;
			StartCoroutine (WaitForPopup (2f));
		}
	}
	
	public override void AddInsect(){
		insectsCount++;
	}

	IEnumerator WaitForPopup(float t){
		yield return new WaitForSeconds (t);
		DisplayPopUp ();
	}

	/// <summary>
	/// The wait depends on the level: 6 s at level 5, 4 s at levels 6 and 7, 2 s at level 8, 0
	/// otherwise. The level then rises; below 9 the next bonus popup opens, otherwise the ending
	/// starts.
	/// </summary>
	public IEnumerator WaitForBonus(){
		float delay = 0;
		bonus_dropped = true;
		switch (level) {
		case 5:
			delay = 6f;
			break;
		case 6:
		case 7:
			delay = 4f;
			break;
		case 8:
			delay = 2f;
			break;
		default:
			break;
		}
		yield return new WaitForSeconds (delay);
		level++;
		coins_already_given = false;
		if (level < 9) {
			DisplayPopUp ();
		} else {
			StartCoroutine(PrepareEndTuto());
		}
	}

	/// <summary>
	/// Sends each active, living insect off screen at vertical speed 10. After 3 seconds it clears
	/// the level and shows the level 9 popup.
	/// </summary>
	IEnumerator PrepareEndTuto(){
		Transform tr = sp_insects.Root.transform;
		for (int i = 0; i < tr.childCount; i++) {
			if (tr.GetChild (i).gameObject.activeSelf && !tr.GetChild (i).GetComponent<Insect> ().dead) {
				tr.GetChild (i).GetComponent<Insect> ().verticalSpeed = 10;
				tr.GetChild (i).GetComponent<CurvingBezierPattern> ().ForceExitOffScreen ();
			}
		}
		yield return new WaitForSeconds (3f);
		CleanLevel ();
		DisplayPopUp ();
	}

	//attempt to prevent pushing series of popup when killing many ladybugs...
	IEnumerator WaitForLadyBug(){
		yield return new WaitForSeconds (1f);
		level++;
		NextLevel ();
	}
	

	/// <summary>
	/// Destroys any earlier object named TutoPopUp first, so only one tutorial popup exists at a
	/// time. The popup layer and parent are set so that it fills tutoUI.
	/// </summary>
	public void DisplayPopUp(bool killedLadyBug = false){
		if (GameObject.Find ("TutoPopUp"))
			GameObject.Destroy (GameObject.Find ("TutoPopUp"));
		InsectSFXManager.instance.LowerMusic ();
		InsectSFXManager.instance.PauseSfx (true);
		SetPause(true);
		PopUpDisplayed = true;
		GameObject pop = UnityEngine.Object.Instantiate (Globals.Instance.PopUpPrefab);
		bool disableBg = false;
		pop.name = "TutoPopUp";
		pop.layer = LayerMask.NameToLayer ("PopupTuto");
		RectTransform rt = pop.GetComponent<RectTransform> ();
		rt.SetParent (tutoUI.transform);
		rt.localScale = Vector3.one;
		rt.localPosition = Vector3.zero;
		rt.offsetMax = Vector2.zero;
		rt.offsetMin = Vector2.zero;

		string txt = string.Empty;
		string title = string.Empty;
		UnityEngine.Events.UnityAction OkAction = delegate {};
		bonus_dropped = false;
		// The ladybug popup only resumes play through OK; the level is left as it is.
		if(killedLadyBug){
			title = TextManager.translate["res_tutotitle10"];
			txt = TextManager.translate["res_tuto10"];
			OkAction = delegate {
				OK ();
			};
		}else {
			switch (level) {
			case 1:
				txt = TextManager.translate ["res_tuto1"];
				first_popup = true;
				title = TextManager.translate ["res_tutotitle1"];
				break;
			case 2:
				txt = TextManager.translate ["res_tuto2"];
				title = TextManager.translate ["res_tutotitle2"];
				break;
			case 3:
				txt = TextManager.translate ["res_tuto3"];
				title = TextManager.translate ["res_tutotitle3"];
				break;
			case 4:
				txt = TextManager.translate ["res_tuto4"];
				title = TextManager.translate ["res_tutotitle4"];
				break;
			case 5:
				txt = TextManager.translate ["res_tuto5"];
				title = TextManager.translate ["res_tutotitle5"];
				// The reward is paid once per bonus level, even if the popup is shown again.
				if(!coins_already_given){
					coins+=20;
					pluscoins.enabled = true;
					pluscoins.text = "<size=10>+</size> 20";
					pluscoins.GetComponent<GEAnim>().MoveOut();
					coins_already_given = true;
				}
				
				cursor.enabled = true;

				cursor.GetComponent<CursorAnim>().Set(btn_1.transform.position);
				round_mask.gameObject.SetActive(true);

				Vector3 maskTarget = btn_1.transform.position;
				// Small offset applied to the button position before it becomes the mask target;
				// the same offset is used at levels 5 to 8.
				maskTarget.x += 0.0025f;
				maskTarget.y -= 0.001f;

				round_mask.target = maskTarget;

				// Passed to InitPopUpSingle together with the OK action.
				disableBg = true;
				bonusClicked = false;
				break;
			case 6:
				txt = TextManager.translate ["res_tuto6"].Replace("%1s", "3");
				title = TextManager.translate ["res_tutotitle6"];
				if(!coins_already_given){
					coins+=50;
					pluscoins.enabled = true;
					pluscoins.text = "<size=10>+</size> 50";
					pluscoins.GetComponent<GEAnim>().MoveOut();
					coins_already_given = true;
				}

				cursor.enabled = true;
				cursor.GetComponent<CursorAnim>().Set(btn_2.transform.position);
				round_mask.gameObject.SetActive(true);

				maskTarget = btn_2.transform.position;
				maskTarget.x += 0.0025f;
				maskTarget.y -= 0.001f;

				round_mask.target = maskTarget;

				disableBg = true;
				bonusClicked = false;
				break;
			case 7:
				txt = TextManager.translate ["res_tuto7"];
				title = TextManager.translate ["res_tutotitle7"];
				if(!coins_already_given){
					coins+=50;
					pluscoins.enabled = true;
					pluscoins.text = "<size=10>+</size> 50";
					pluscoins.GetComponent<GEAnim>().MoveOut();
					coins_already_given = true;
				}

				cursor.enabled = true;
				cursor.GetComponent<CursorAnim>().Set(btn_3.transform.position);
				round_mask.gameObject.SetActive(true);

				maskTarget = btn_3.transform.position;
				maskTarget.x += 0.0025f;
				maskTarget.y -= 0.001f;

				round_mask.target = maskTarget;

				disableBg = true;
				bonusClicked = false;
				break;
			case 8:
				txt = TextManager.translate ["res_tuto8"];
				title = TextManager.translate ["res_tutotitle8"];
				if(!coins_already_given){
					coins+=100;
					pluscoins.enabled = true;
					pluscoins.text = "<size=10>+</size> 100";
					pluscoins.GetComponent<GEAnim>().MoveOut();
					coins_already_given = true;
				}
				cursor.enabled = true;
				cursor.GetComponent<CursorAnim>().Set(btn_4.transform.position);
				round_mask.gameObject.SetActive(true);
				
				maskTarget = btn_4.transform.position;
				maskTarget.x += 0.0025f;
				maskTarget.y -= 0.001f;

				round_mask.target = maskTarget;
				
				disableBg = true;
				bonusClicked = false;
				break;
			case 9:
				txt = TextManager.translate ["res_tuto9"];
				title = TextManager.translate ["res_tutotitle9"];
				// Reaching the final popup unlocks the tutorial achievement.
				AchievementsManager.I.UnlockTutorial();
				break;
			};
			// Every level popup advances through Continue when dismissed.
			OkAction = delegate {
				Continue();
			};
		}
		
		pop.GetComponent<PopUpScript>().InitPopUpSingle(title, txt, "OK", OkAction, disableBg);
	}

	/// <summary>
	/// Resumes music, effects and normal time scale without changing the level.
	/// </summary>
	public void OK(){
		InsectSFXManager.instance.UpMusic ();
		InsectSFXManager.instance.PauseSfx (false);
		PopUpDisplayed = false;
		SetPause(false);
		Time.timeScale = 1f;
	}

	/// <summary>
	/// At level 9 the game stays paused, and over is set so Gameloop returns Win. Level 2 allows
	/// collecting, level 3 waits and then spawns the ladybug step, and level 4 moves straight to 5
	/// with a popup 1 second later. Levels 5 to 8 show the mask and cursor again unless the bonus
	/// was already clicked.
	/// </summary>
	public void Continue () {
		InsectSFXManager.instance.UpMusic ();
		InsectSFXManager.instance.PauseSfx (false);
		PopUpDisplayed = false;
		if (level < 9)
			SetPause (false);
		pluscoins.enabled = false;
		pluscoins.gameObject.GetComponent<RectTransform> ().localPosition = Vector3.zero;
		Time.timeScale = 1f;
		switch (level) {
		case 2:
			canCollect = true;
			break;
		case 3:
			StartCoroutine(WaitForLadyBug());
			break;
		case 4:
			level++;
			StartCoroutine(WaitForPopup(1f));
			coins_already_given = false;
			break;
		case 5:
		case 6:
		case 7:
		case 8:
			round_mask.gameObject.SetActive(!bonusClicked);
			cursor.enabled = !bonusClicked;
			break;
		case 9:
			over = true;
			SoundEventManager.I.StopLoopNow (AudioCollection.Instance.ig_music);
			break;
		default:
			break;
		};
	}
}
