/*
 * Tracks achievement progress during play and outside it, and reports unlocks to saved data,
 * on-screen notices and Android game services. It is a scene-persistent singleton that gathers
 * Hunter achievements in Awake. PrepareInGameChecking builds the per-game maps and sets running;
 * until then AddKill, AddVoid, AddLevel, CheckBomb and CheckCombo return at once. Unlocks pass
 * through SetUnlockAchievement, which records each entry in toRemove so the counting method can
 * drop it from the list it just walked. Pause and EndOfGame write the per-game counts back to
 * Globals.Instance.achiev_progress, and EndOfGame also pushes results to game services.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class AchievementsManager : MonoBehaviour {
	/// <summary>
	/// Backing field for I. The getter fills it by scene search if no Awake has set it yet, and
	/// marks the found object to persist across scene loads.
	/// </summary>
	private static AchievementsManager _I;
	public static AchievementsManager I {
		get {
			// This uses Unity's object test, so a destroyed instance also counts as missing.
			if ( !_I ) {
				_I = FindObjectOfType ( typeof ( AchievementsManager ) ) as AchievementsManager;
				DontDestroyOnLoad ( _I );
			}
			return _I;
		}
	}

	/// <summary>
	/// Hunter achievements collected in Awake. HunterChecker adds to their saved progress directly,
	/// not through progressPerAchiev.
	/// </summary>
	private List<Achievementstr> HunterAchiev;
	/// <summary>
	/// Per-game achievements grouped by place. AddVoid and AddKill count an achievement only when
	/// it is listed under All or under currentEnvironnement.
	/// </summary>
	private Dictionary<GlobalEnums.eEnvironnement, List<Achievementstr>> CheckingMap;
	/// <summary>
	/// Kill, Ladybug and Night achievements keyed by target name, with "All" for any target.
	/// AddKill also looks up a key built by Common.BuildString.
	/// </summary>
	private Dictionary<string, List<Achievementstr>> AchievInsectMap;
	/// <summary>
	/// Running per-game counts by achievement ID, seeded from saved progress. startProgress keeps
	/// that seed so EndOfGame can send only the gain.
	/// </summary>
	private Dictionary<int, int> progressPerAchiev;
	private Dictionary<int,int> startProgress;
	/// <summary>
	/// Level achievements keyed by their goal level, so AddLevel finds a match with a single
	/// lookup.
	/// </summary>
	private Dictionary<int,Achievementstr> LevelMap;
	private List<Achievementstr> voidTapProgress;
	private List<Achievementstr> bombProgress;
	private List<Achievementstr> comboProgress;
	/// <summary>
	/// Entries unlocked during the current pass. SetUnlockAchievement fills it, and it is emptied
	/// after each list walk, because a List cannot be changed while foreach walks it.
	/// </summary>
	private List<Achievementstr> toRemove;
	/// <summary>
	/// Daily quest achievement for this game, or null when there is none or it is already done.
	/// </summary>
	private Achievementstr _daily;
	private GlobalEnums.eEnvironnement currentEnvironnement;
	
	private float survivalTimer;
	/// <summary>
	/// running gates all in-game counting. pausedRunning remembers a game paused mid-run so
	/// Pause(false) can resume it.
	/// </summary>
	private bool running;
	private bool pausedRunning;
	
	/// <summary>
	/// Keeps one instance. A second copy destroys itself and its GameObject; otherwise this one
	/// becomes _I and the Hunter achievements are gathered from the factory.
	/// </summary>
	private void Awake () {
		if ( _I != null && _I != this ) {
			Destroy ( this );
			Destroy ( this.gameObject );
			return;
		}
		
		_I = this;
		DontDestroyOnLoad ( this );
		HunterAchiev = new List<Achievementstr>();
		
		foreach ( Achievementstr achievement in AchievementsFactory.I.igAchievements ) {
			if ( achievement.type == achieveEnums.eAchievType.Hunter ) {
				HunterAchiev.Add ( achievement );
			}
		}
	}

	/// <summary>
	/// Resends every locally finished achievement to game services. Plain ones are submitted;
	/// incremental ones are incremented by their full goal.
	/// </summary>
	public void checkOfflineAchievement(){
		foreach(Achievementstr ach in AchievementsFactory.I.igAchievements){
			if(Globals.Instance.finished_achievements[ach.ID.ToString()]){
				if(!ach.incremental)
					PluginScript.Instance.submitAchievement(ach.AndroidID);
				else if(ach.incremental)
					AndroidPlugin.GameServices.Achievements.increment(ach.AndroidID, ach.goal);
			}
		}
	}

	/// <summary>
	/// Unlocks the idMap entry at key 0, submits it at once and raises newAchiev. UnlockShare and
	/// UnlockMoreGames do the same for keys 1 and 2; UnlockTutorial uses key 3 without setting
	/// newAchiev.
	/// </summary>
	public void UnlockSocial()
	{
		SetUnlockAchievement(AchievementsFactory.I.idMap[0]);
		PluginScript.Instance.submitAchievement(AchievementsFactory.I.idMap[0].AndroidID);
		Globals.Instance.newAchiev = true;
	}
	
	public void UnlockShare()	{
		SetUnlockAchievement(AchievementsFactory.I.idMap[1]);
		PluginScript.Instance.submitAchievement(AchievementsFactory.I.idMap[1].AndroidID);
		Globals.Instance.newAchiev = true;
	}
	
	public void UnlockMoreGames()	{
		SetUnlockAchievement(AchievementsFactory.I.idMap[2]);
		PluginScript.Instance.submitAchievement(AchievementsFactory.I.idMap[2].AndroidID);
		Globals.Instance.newAchiev = true;
	}
	
	public void UnlockTutorial()	{
		SetUnlockAchievement(AchievementsFactory.I.idMap[3]);
		PluginScript.Instance.submitAchievement(AchievementsFactory.I.idMap[3].AndroidID);
	}
	
	/// <summary>
	/// Adds n to the saved progress of each Hunter achievement and unlocks those that reach their
	/// goal, e.g. goal 100, saved 95, n 10 gives 105 and an unlock. Unlocked entries stay in the
	/// list and keep accumulating; SetUnlockAchievement ignores them.
	/// </summary>
	public void HunterChecker(int n){
		
		foreach(Achievementstr a in HunterAchiev){
			Globals.Instance.achiev_progress[a.ID.ToString()] += n;
			if(a.goal <= Globals.Instance.achiev_progress[a.ID.ToString()])
				SetUnlockAchievement(a);
		}
	}
	
	public void PrepareInGameChecking(GlobalEnums.eEnvironnement startEnvironnement, bool isNight){
		// A positive dq_id with dq_done false selects the daily quest from idMap; any other state
		// leaves no quest.
		if(Globals.Instance.dq_id.val > 0 && !Globals.Instance.dq_done.val)
			_daily = AchievementsFactory.I.idMap[Globals.Instance.dq_id.val];
		else
			_daily = null;
		CheckingMap = new Dictionary<GlobalEnums.eEnvironnement, List<Achievementstr>>();
		AchievInsectMap = new Dictionary<string, List<Achievementstr>>();
		progressPerAchiev = new Dictionary<int, int>();
		startProgress = new Dictionary<int, int>();
		LevelMap = new Dictionary<int, Achievementstr>();
		voidTapProgress = new List<Achievementstr>();
		bombProgress = new List<Achievementstr>();
		comboProgress = new List<Achievementstr>();
		List<Achievementstr> All = new List<Achievementstr>(),
			kitchen = new List<Achievementstr>(),
			gard = new List<Achievementstr>(),
			teras = new List<Achievementstr>(),
			bath = new List<Achievementstr>(),
			picnic = new List<Achievementstr>();
		List<Achievementstr> AllInsect = new List<Achievementstr>();
		AchievInsectMap.Add("All",AllInsect);
		foreach(Achievementstr a in AchievementsFactory.I.igAchievements){
			// Skips achievements that are not in-game, are already finished, belong to another
			// mode, or need night in a day game.
			if(!a.inGame || Globals.Instance.finished_achievements[a.ID.ToString()])
				continue;
			if(a.mode != GlobalEnums.eGameMode.All && a.mode != Globals.Instance.mode)
				continue;
			if(a.night && !isNight)
				continue;
			// Add throws if two achievements share an ID.
			progressPerAchiev.Add(a.ID, Globals.Instance.achiev_progress[a.ID.ToString()]);
			startProgress.Add(a.ID, Globals.Instance.achiev_progress[a.ID.ToString()]);
			// A place outside these six leaves the achievement in no CheckingMap list, so AddVoid
			// and AddKill skip it.
			switch(a.place){
			case GlobalEnums.eEnvironnement.All:
				All.Add(a);
				break;
			case GlobalEnums.eEnvironnement.Kitchen:
				kitchen.Add(a);
				break;
			case GlobalEnums.eEnvironnement.Garden:
				gard.Add(a);
				break;
			case GlobalEnums.eEnvironnement.Terrace:
				teras.Add(a);
				break;
			case GlobalEnums.eEnvironnement.Bathroom:
				bath.Add(a);
				break;
			case GlobalEnums.eEnvironnement.Picnic:
				picnic.Add(a);
				break;
			}
			if(a.type == achieveEnums.eAchievType.Bomb)
				bombProgress.Add(a);
			if(a.type == achieveEnums.eAchievType.Combo)
				comboProgress.Add(a);
			if(a.type == achieveEnums.eAchievType.VoidTap)
				voidTapProgress.Add(a);
			// Keyed by goal, so two Level achievements with the same goal would make Add throw.
			if(a.type == achieveEnums.eAchievType.Level)
				LevelMap.Add(a.goal, a);
			// Only the Kill, Ladybug and Night types go on into the insect map.
			if(a.type != achieveEnums.eAchievType.Kill && a.type != achieveEnums.eAchievType.Ladybug && a.type != achieveEnums.eAchievType.Night)
				continue;
			if(a.target == GlobalEnums.eInsectType.All){
				AchievInsectMap["All"].Add (a);
				continue;
			}
			// The first achievement for a target creates that target's list.
			if(AchievInsectMap.ContainsKey(a.target.ToString()))
				AchievInsectMap[a.target.ToString()].Add(a);
			else {
				List<Achievementstr> targetList = new List<Achievementstr>();
				targetList.Add(a);
				AchievInsectMap.Add(a.target.ToString(), targetList);
			}
		}
		// All six places get an entry, even when it is empty, so CheckingMap lookups for these
		// places succeed.
		CheckingMap[GlobalEnums.eEnvironnement.All] = All;
		CheckingMap[GlobalEnums.eEnvironnement.Kitchen] = kitchen;
		CheckingMap[GlobalEnums.eEnvironnement.Garden] = gard;
		CheckingMap[GlobalEnums.eEnvironnement.Terrace] = teras;
		CheckingMap[GlobalEnums.eEnvironnement.Bathroom] = bath;
		CheckingMap[GlobalEnums.eEnvironnement.Picnic] = picnic;
		currentEnvironnement = startEnvironnement;
		running = true;
		// A fresh toRemove lets SetUnlockAchievement record unlocks. Before the first call it is
		// null, and unlocks are not recorded.
		toRemove = new List<Achievementstr>();
	}
	
	void Update() {
		if(!running)
			return;
	}
	
	private void CheckAchievement() {
		
		toRemove.Clear();
		
		foreach (Achievementstr ac in toRemove) {
			CheckingMap[GlobalEnums.eEnvironnement.All].Remove(ac);
		}
		
		toRemove.Clear();
	}
	
	public void SetEnvironnement(GlobalEnums.eEnvironnement environnement){
		currentEnvironnement = environnement;
	}
	
	/// <summary>
	/// Fires the Level achievement whose goal equals level once, then removes it from LevelMap. It
	/// sets the flags and notifies directly, bypassing SetUnlockAchievement. E.g. reaching level 10
	/// with a goal-10 achievement fires it; level 11 finds no key.
	/// </summary>
	public void AddLevel(int level){
		if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial || !running) return;
		if(LevelMap.ContainsKey(level) && level >= LevelMap[level].goal && !LevelMap[level].done){
			LevelMap[level].done = true;
			NotificationsScript.Instance.AchievementNotif(LevelMap[level]);
			Globals.Instance.finished_achievements[LevelMap[level].ID.ToString()] = true;
			LevelMap.Remove(level);
		}
	}
	
	/// <summary>
	/// Counts one void tap for each VoidTap achievement active here and unlocks it at its goal.
	/// Unlocked entries stay in the list and are held off by done.
	/// </summary>
	public void AddVoid(){
		if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial || !running) return;
		foreach(Achievementstr a in voidTapProgress){
			if(!CheckingMap[GlobalEnums.eEnvironnement.All].Contains(a) && !CheckingMap[currentEnvironnement].Contains(a)){
				continue;
			}
			progressPerAchiev[a.ID]++;
			if(progressPerAchiev[a.ID] >= a.goal && !a.done)
				SetUnlockAchievement(a);
		}
	}
	
	
	
	public void AddKill(GlobalEnums.eInsectType insectType, int pattern){
		if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial || !running) return;
		// For a daily Kill quest, the counter rises only for a matching target, or for any target
		// when the quest targets All. The goal check still runs on every kill.
		if(_daily != null && _daily.type == achieveEnums.eAchievType.Kill && !Globals.Instance.dq_done.val){
			if (_daily.target == GlobalEnums.eInsectType.All || _daily.target == insectType)
				Globals.Instance.dq_progress.val ++;
			if(Globals.Instance.dq_progress.val >= _daily.goal){
				Globals.Instance.dq_done.val = true;
				NotificationsScript.Instance.AchievementNotif(_daily);
			}
		}
		// Three passes follow: the any-target list, the insect-type list and the type-plus-pattern
		// list. Each pass counts the kill for active entries, e.g. goal 50 at 49 becomes 50 and
		// unlocks.
		foreach(Achievementstr a in AchievInsectMap["All"]){
			if(!CheckingMap[GlobalEnums.eEnvironnement.All].Contains(a) && !CheckingMap[currentEnvironnement].Contains(a))
				continue;
			progressPerAchiev[a.ID]++;
			if(progressPerAchiev[a.ID] >= a.goal && !a.done)
				SetUnlockAchievement(a);
		}
		// Unlocked entries are dropped only after the walk. Clearing toRemove keeps them out of
		// the next pass's removal loop.
		foreach(Achievementstr a in toRemove)
			AchievInsectMap["All"].Remove(a);
		toRemove.Clear();
		if(AchievInsectMap.ContainsKey(insectType.ToString()))
		foreach(Achievementstr a in AchievInsectMap[insectType.ToString()]){
			if(!CheckingMap[GlobalEnums.eEnvironnement.All].Contains(a) && !CheckingMap[currentEnvironnement].Contains(a))
				continue;
			progressPerAchiev[a.ID]++;
			if(progressPerAchiev[a.ID] >= a.goal && !a.done)
				SetUnlockAchievement(a);
		}
		foreach(Achievementstr a in toRemove)
			AchievInsectMap[insectType.ToString()].Remove(a);
		toRemove.Clear();
		// Egg, GoldBeatle and Spider kills skip the pattern-keyed pass.
		if(insectType == GlobalEnums.eInsectType.Egg || insectType == GlobalEnums.eInsectType.GoldBeatle || insectType == GlobalEnums.eInsectType.Spider)
			return;
		// The key comes from Common.BuildString on type and pattern; a missing key skips the pass.
		if(AchievInsectMap.ContainsKey(Common.BuildString(insectType,pattern)))
		foreach(Achievementstr a in AchievInsectMap[Common.BuildString(insectType,pattern)]){
			if(!CheckingMap[GlobalEnums.eEnvironnement.All].Contains(a) && !CheckingMap[currentEnvironnement].Contains(a))
				continue;
			progressPerAchiev[a.ID]++;
			if(progressPerAchiev[a.ID] >= a.goal && !a.done)
				SetUnlockAchievement(a);
		}
		foreach(Achievementstr a in toRemove)
			AchievInsectMap[Common.BuildString(insectType,pattern)].Remove(a);
		toRemove.Clear();
	}
	
	/// <summary>
	/// n is compared directly with each goal, so a single reported value must reach the goal; no
	/// total is kept. E.g. goal 3 with n 4 unlocks. The daily Bomb quest completes the same way.
	/// </summary>
	public void CheckBomb(int n){
		if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial || !running) return;
		if(_daily != null && _daily.type == achieveEnums.eAchievType.Bomb && !Globals.Instance.dq_done.val && n >= _daily.goal){
			Globals.Instance.dq_done.val = true;
			NotificationsScript.Instance.AchievementNotif(_daily);
		}
		foreach(Achievementstr a in bombProgress){
			if(a.goal <= n && !a.done)
				SetUnlockAchievement(a);
		}
		foreach(Achievementstr a in toRemove)
			bombProgress.Remove (a);
		toRemove.Clear();
	}
	
	/// <summary>
	/// Same rule as CheckBomb, applied to Combo achievements and the daily Combo quest.
	/// </summary>
	public void CheckCombo(int n){
		if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial || !running) return;
		if(_daily != null && _daily.type == achieveEnums.eAchievType.Combo && !Globals.Instance.dq_done.val && n >= _daily.goal){
			Globals.Instance.dq_done.val = true;
			NotificationsScript.Instance.AchievementNotif(_daily);
		}
		foreach(Achievementstr a in comboProgress){
			if(a.goal <= n && !a.done)
				SetUnlockAchievement(a);
		}
		foreach(Achievementstr a in toRemove)
			comboProgress.Remove (a);
		toRemove.Clear();
	}
	
	/// <summary>
	/// Central unlock path. It ignores entries already done or already saved as finished, records
	/// the entry in toRemove once a game is prepared, and sets both flags. On the Home scene it
	/// shows a popup; elsewhere it shows a notification. It does not submit to game services
	/// itself.
	/// </summary>
	private void SetUnlockAchievement ( Achievementstr a ) {
		if(a.done || Globals.Instance.finished_achievements[a.ID.ToString()])
			return;
		if(toRemove != null) toRemove.Add(a);
		a.done = true;
		Globals.Instance.finished_achievements[a.ID.ToString()] = true;
		if (Application.loadedLevelName.Equals ( "Home" )) {
			string message = TextManager.translate["res_newAchiev"] + a.ToString("title");
			// The previous pop_achiev popup is destroyed before the new one is made, so popups do
			// not pile up.
			GameObject oldPopUp = GameObject.Find("pop_achiev");
			Destroy(oldPopUp);
			GameObject popUp = Instantiate(Globals.Instance.PopUpPrefab) as GameObject;
			popUp.name = "pop_achiev";
			RectTransform _rt = popUp.GetComponent<RectTransform>();
			// Parents the popup under Index when that object exists, otherwise under HomePage.
			Transform _parent = GameObject.Find("Index") ? GameObject.Find("Index").transform : GameObject.Find ( "HomePage" ).transform;
			_rt.SetParent ( _parent );
			_rt.localScale = Vector3.one;
			_rt.localPosition = Vector3.zero;
			_rt.offsetMax = Vector2.zero;
			_rt.offsetMin = Vector2.zero;
			popUp.GetComponent<PopUpScript>().InitPopUpNoButtons(message);
		} else {
			NotificationsScript.Instance.AchievementNotif(a);
		}
	}
	
	/// <summary>
	/// Ignored in Tutorial mode, and when no game is running or paused. Pausing writes the per-game
	/// counts to saved progress; resuming sets running again.
	/// </summary>
	public void Pause(bool paused) {
		
		if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial || !(running || pausedRunning)) return;
		
		running = !paused;
		pausedRunning = paused;

		if(!running)
			foreach(KeyValuePair<int,int> a in progressPerAchiev)
				Globals.Instance.achiev_progress[a.Key.ToString()] = a.Value;
	}
	
	public void EndOfGame(){
		// Tutorial and FreeStyle games return here with running left as it was.
		if(Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial || Globals.Instance.mode == GlobalEnums.eGameMode.FreeStyle)
			return;
		running = false;
		pausedRunning = false;
		// Submits done GameCenter achievements and saves each per-game count.
		foreach(KeyValuePair<int,int> a in progressPerAchiev){
			Achievementstr achievement = AchievementsFactory.I.idMap[a.Key];
			if(achievement.GameCenter && achievement.done){
				PluginScript.Instance.submitAchievement(achievement.AndroidID);
			}
			// Incremental achievements receive only this game's gain, e.g. start 20 and end 27
			// sends 7.
			if(achievement.incremental)
				AndroidPlugin.GameServices.Achievements.increment(achievement.AndroidID,a.Value-startProgress[a.Key]);
			Globals.Instance.achiev_progress[a.Key.ToString()] = a.Value;
		}
	}
	
	/// <summary>
	/// Returns a whole-number percentage clamped to 0..100, e.g. 3 of 4 gives 75 and 5 of 4 gives
	/// 100. The float cast keeps the division from truncating to 0.
	/// </summary>
	public int getPercent(int val, int max) {
		return Mathf.Clamp((int) (((float) val/max)*100),0,100);
	}
	
}
