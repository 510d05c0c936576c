/*
 * Holds one long-lived component of shared game state, which other scripts reach through the
 * static Instance property. Awake keeps the first copy alive across scene loads and destroys any
 * later copy. It then turns the saved blood-colour choice into the Color used in play. Scene
 * names, mode and start_level pass choices between scenes in memory, while the
 * PlayerPreference-typed fields hold the player's stored settings and progress.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Ionic.Zlib;

public class Globals : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake or by the Instance getter. Any later Globals whose Awake finds a
	/// different value here removes itself.
	/// </summary>
	private static Globals _instance;
	/// <summary>
	/// Counts every Awake across all copies so each copy gets a distinct name. For example, the
	/// second copy is renamed "Globals 2" before it is destroyed.
	/// </summary>
	private static int ninstance;

	//Name of the scene where we want to show a loader
	public string lb_dtp;
	public string lb_inv;
	public string lb_ta;
	public string lb_mix;

	//object containing all the initial datas loaded at Launch (including I/O)
	public string data;

	// --------------------------- GameObject
	public GameObject PopUpPrefab;
	public GameObject Ask4RatePrefab;


	// --------------------------- Utilitaries variables

	//name of the scene that we want to load next // used to choose which
	//scene we want to load when we open the loader
	public string currentLoadingScene;

	//store the current mode of select for the between scenes content
	public GlobalEnums.eGameMode mode;

	//store the incremental level to load
	public int start_level;

	//Save the color chosen in the menu ingame-the green is the default color
	public Color blood_color;

	public Sprite patternPause;

	public int achiev_1;
	public int achiev_2;
	public int achiev_0;
	//store hour of the day
	public bool isNight;

	public bool alreadyAsked;

	//save if we have new insect to add on ranking
	public bool newAchiev;


	// --------------------------- Player Preferences

	[Header("PlayersPref")]

	public PlayerPreferenceBool firstPlay;
	public PlayerPreferenceBool firstGift;

	//used to reinit the dictionnary when entering the boutique
	public PlayerPreferenceBool dictionnaryInits;

	//removeAds PP
	public PlayerPreferenceBool removeAds;

	public PlayerPreferenceBool playSound;
	public PlayerPreferenceBool playMusic;

	//will store the best time for each mode
	public PlayerPreferenceStringMapOfInt record;
	//a max_level
	public PlayerPreferenceStringMapOfInt max_level;
	//the killed insect for each insect in
	public PlayerPreferenceStringMapOfInt killPerInsect;

	//will store the amount of coins the player has sum-up
	public PlayerPreference coins_count;

	//store the chosen color
	[Serializable]
	public class PPEnumColor : PlayerPreferenceEnum<GlobalEnums.eBloodColor> {}
	public PPEnumColor ppBlood_color;

	//the current day of the month
	public PlayerPreferenceDateTime lastGift;

	// --------------------------- Insects stats

	[Header("Unlocked Insect")]

	// A key : the insect type. B : true if the insect is unlocked
	public PlayerPreferenceStringMapOfBool unlockedInsect;
	public PlayerPreferenceStringMapOfBool newInsect;

	// ---------------------------  Daily quest

	[Header("Achievements : DailyQuest")]

	public PlayerPreferenceDateTime dq_lastDone;
	public PlayerPreference dq_progress;
	public PlayerPreferenceBool dq_collected;
	public PlayerPreferenceBool dq_done;
	public PlayerPreference dq_coins;
	public PlayerPreference dq_id;
	public PlayerPreference dq_previous;

	// ---------------------------  Achievement
	[Header("Achievements : Progress saving")]

	public PlayerPreferenceStringMapOfBool finished_achievements; //A : LXXXciX..; B T/F
	public PlayerPreferenceStringMapOfBool collected_rewards;
	public PlayerPreferenceStringMapOfInt achiev_progress;

	// --------------------------- Ask for rate

	[Header("AskForRate")]

	public PlayerPreferenceBool showAskForRate;
	public PlayerPreference lastShowIngame;
	public PlayerPreference lastShowLaunch;


	void Awake() {
		this.name = "Globals " + (ninstance = ninstance+1);

		// Removes both the component and its GameObject, so a scene that places its own Globals
		// leaves the surviving copy as the only one.
		if(_instance!=null && _instance!=this) {
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		else {
			_instance = this;
			DontDestroyOnLoad(this);
		}

		// There is no default branch, so a saved value outside these four cases leaves blood_color
		// as set in the Inspector. Each colour gives RGB in the 0–1 range, with alpha left at 1.
		switch(ppBlood_color.val) {

		case GlobalEnums.eBloodColor.Green:
			blood_color = new Color(0.8235294f,1,0.4f);
			break;

		case GlobalEnums.eBloodColor.Purple:
			blood_color = new Color(0.72156864f,0.6f,1);
			break;

		case GlobalEnums.eBloodColor.Red:
			blood_color = new Color(1,0.39607844f,0.39607844f);
			break;

		case GlobalEnums.eBloodColor.Orange:
			blood_color = new Color(1,0.63529414f,0.39607844f);
			break;
		}
	}

	private bool _double_coins;

	/// <summary>
	/// Falls back to searching the loaded scene when no Awake has run yet, and returns null if no
	/// Globals exists. A copy found this way still passes its own Awake check later, because
	/// _instance already equals it.
	/// </summary>
	public static Globals Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType<Globals>();
			}
			return _instance;
		}
	}

	// accesseurs
	public bool double_coins {
		get { return _double_coins; }
		set { _double_coins = value; }
	}
}
