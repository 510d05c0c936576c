/*
 * The "Loading" scene: the loading screen (CameraLoadingScene, which loads the next scene), and the
 * managers that live through every scene, with the data the scene holds for them: the player's
 * preferences (Globals), the plugin's settings, the sounds, the achievements and the insects. When
 * Loading comes again between Home and Game, the singletons' own Awake removes the second copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using achieveEnums;
using GlobalEnums;
using PluginProps;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the Loading scene in code; Scenes registers Load under "Loading", and Fonts is public so
/// other scenes can build their own FontManager.
/// </summary>
public static class LoadingScene
{
	/// <summary>
	/// Each manager object is created and filled field by field, and only the single Build.Activate
	/// call at the end switches them on, so every field is set before any object is activated.
	/// </summary>
	public static void Load()
	{
		GameObject globals = Build.Obj("Globals", null);
		Globals g = globals.AddComponent<Globals>();
		Preferences(g);
		// The leaderboard ids are the field names themselves, and the same four strings are reused
		// below to register the plugin's leaderboards.
		g.lb_dtp = "lb_dtp"; g.lb_inv = "lb_inv"; g.lb_ta = "lb_ta"; g.lb_mix = "lb_mix";
		g.currentLoadingScene = "";
		g.PopUpPrefab = Prefabs.PopUp();
		g.Ask4RatePrefab = Prefabs.Ask4Rate();

		GameObject plugin = Build.Obj("Plugin", null);
		PluginScript p = plugin.AddComponent<PluginScript>();
		p.eventHandler = "MyEventHandler";
		// The chained assignment sets all seven plugin flags to true.
		p.mmusiaEnabled = p.inAppAndroid = p.tracker = p.gameCenter = p.pub = p.interstitiel = p.cloud = true;
		p.packageName = "com.example.insectgame";
		p.versionCode = "1";
		p.idApp = "insectgame";
		p.interstitielAndroid = "interstitial";
		// A single bottom banner, with one identifier shared by both tablet sizes.
		p.listAds.Add(new AdConfig { name = "banner", identifierAndroid = "banner", identifierOnTabletAndroid = "banner_tablet", identifierOnSmallTabletAndroid = "banner_tablet", keywords = new[] { "game" }, type = AdUserType.BANNER, position = AdUserPos.BOTTOM });
		// Each leaderboard keeps the bare id for iOS and prefixes it for Android: for example,
		// "lb_inv" gives "android_lb_inv".
		foreach (string lb in new[] { g.lb_dtp, g.lb_inv, g.lb_ta, g.lb_mix })
			p.listLeaderboards.Add(new PluginProps.Leaderboard { idIOS = lb, idAndroid = "android_" + lb });

		GameObject achievements = Build.Obj("AchievementsFactory", null);
		AchievementsFactory f = achievements.AddComponent<AchievementsFactory>();
		// The achievement list must exist before the next loop, which registers each achievement
		// with the plugin using AndroidID as the iOS id and a prefixed copy for Android: for
		// example, "ach_4" becomes "android_ach_4".
		f.igAchievements = Achievements();
		foreach (Achievementstr a in f.igAchievements)
			p.listAchievements.Add(new PluginProps.Achievement { idIOS = a.AndroidID, idAndroid = "android_" + a.AndroidID });
		GameObject manager = Build.Obj("AchievementsManager", null, typeof(AchievementsManager));

		GameObject insects = Build.Obj("InsectList", null);
		insects.AddComponent<InsectList>().pokedex = Pokedex();

		// the sounds lie on the sound manager's object, which its Awake keeps through the loads
		GameObject sound = Build.Obj("SoundEventManager", null, typeof(SoundEventManager));
		// The AudioCollection sits on the sound manager's object and is filled by reflection in
		// Sounds.
		Sounds(sound.AddComponent<AudioCollection>());
		GameObject cloud = Build.Obj("CloudManager", null, typeof(CloudManager));
		GameObject fonts = Fonts();

		// on the plugin's object, which lives through the scenes, so that the app going to the background reschedules
		LocalNotif n = plugin.AddComponent<LocalNotif>();
		n.Android = true;
		n.app_name = new TranslatedString { key = "app_name" };
		// There is one notification per entry of n.time, which is left as LocalNotif sets it.
		// Entry i is scheduled on that day with text key "res_notif" + (i + 1), so the first entry
		// uses res_notif1.
		n.notifs = n.time.Select((day, i) => new Notif { day = day, text = new TranslatedString { key = "res_notif" + (i + 1) } }).ToArray();

		GameObject ab = Build.Obj("ABTesting", null);
		ABTesting t = ab.AddComponent<ABTesting>();
		// There are two A/B groups, and each of the two shares gives half of the players.
		t.ngroups = 2;
		t.repartitions = new[] { 50, 50 };
		t.version = "1";

		GameObject camera = Build.Obj("CameraLoading", null, typeof(Camera));
		// The MainCamera tag lets Camera.main find this camera.
		camera.tag = "MainCamera";
		CameraLoadingScene loading = camera.AddComponent<CameraLoadingScene>();
		Canvas canvas = Build.Canvas("LoadingUI", null, true);
		loading.loading = Build.Text("loading", canvas.transform);
		loading.hint = Build.Text("hint", canvas.transform);
		loading.hint.gameObject.AddComponent<SetFontLabel>();
		// The tip keys are res_tip1 to res_tip5.
		loading.tips_key = Enumerable.Range(1, 5).Select(i => "res_tip" + i).ToArray();

		Build.Activate(globals, plugin, insects, achievements, manager, sound, cloud, fonts, ab, canvas.gameObject, camera);
	}

	/// <summary>The FontManager each scene with SetFontLabel texts holds: the phone's own font, for the languages the game's fonts lack.</summary>
	public static GameObject Fonts()
	{
		GameObject g = Build.Obj("FontManager", null);
		// The font and its material are created empty in code, with only their names set, rather
		// than loaded from an asset.
		g.AddComponent<FontManager>().SystemFont = new Font { name = "SystemFont", material = new Material { name = "SystemFont Material" } };
		return g;
	}

	// every preference keyed by its field name, with the defaults of a new player
	static void Preferences(Globals g)
	{
		// Only these five booleans start true for a new player; every other PlayerPreferenceBool
		// starts false.
		string[] yes = { "firstPlay", "playSound", "playMusic", "showAskForRate", "dq_collected" };
		// Only public fields whose type derives from PlayerPreferenceRoot are filled. The field
		// firstPlay, for example, gets a new instance with key "firstPlay" and default true.
		foreach (FieldInfo f in typeof(Globals).GetFields().Where(x => typeof(PlayerPreferenceRoot).IsAssignableFrom(x.FieldType)))
		{
			object pref = Activator.CreateInstance(f.FieldType);
			// This relies on each preference type having public fields named key and defaultValue.
			f.FieldType.GetField("key").SetValue(pref, f.Name);
			FieldInfo d = f.FieldType.GetField("defaultValue");
			// dq_id starts at -1 and every other int preference at 0; a preference type matched by
			// none of these tests keeps its constructor's default.
			if (pref is PlayerPreferenceBool) d.SetValue(pref, yes.Contains(f.Name));
			else if (pref is PlayerPreference) d.SetValue(pref, f.Name == "dq_id" ? -1 : 0);
			else if (pref is PlayerPreferenceStringMapOfInt) d.SetValue(pref, "0");
			else if (pref is PlayerPreferenceStringMapOfBool) d.SetValue(pref, "");
			else if (pref is Globals.PPEnumColor) d.SetValue(pref, "Green");
			else if (pref is PlayerPreferenceDateTime) d.SetValue(pref, new SerDateTime());
			f.SetValue(g, pref);
		}
	}

	/// <summary>
	/// Builds a coin-reward achievement that counts in play and is listed for GameCenter, for every
	/// mode, place and insect. The caller narrows these fields afterwards by list index.
	/// </summary>
	static Achievementstr A(eAchievType type, int goal, int coins, bool daily = false)
	{
		return new Achievementstr { type = type, goal = goal, reward = eRewardType.Coins, coinsQT = coins, CanBeDaily = daily, inGame = true, GameCenter = true, mode = eGameMode.All, place = eEnvironnement.All, target = eInsectType.All };
	}

	// IDs 0 to 3 are the social and tutorial ones that AchievementsManager unlocks by ID; CanBeDaily
	// only on kinds whose progress the daily quest counts (kills, combos, bombs)
	static List<Achievementstr> Achievements()
	{
		// An entry's index becomes its ID below, and the patches that follow find entries by
		// index. Inserting or reordering entries therefore shifts every later ID and platform id
		// as well as the patch targets.
		List<Achievementstr> list = new List<Achievementstr>
		{
			new Achievementstr { type = eAchievType.Facebook, goal = 1, coinsQT = 50, mode = eGameMode.All, place = eEnvironnement.All, target = eInsectType.All },
			new Achievementstr { type = eAchievType.Share, goal = 1, coinsQT = 50, mode = eGameMode.All, place = eEnvironnement.All, target = eInsectType.All },
			new Achievementstr { type = eAchievType.MoreGames, goal = 1, coinsQT = 50, mode = eGameMode.All, place = eEnvironnement.All, target = eInsectType.All },
			new Achievementstr { type = eAchievType.Tutorial, goal = 1, coinsQT = 100, mode = eGameMode.All, place = eEnvironnement.All, target = eInsectType.All },
			A(eAchievType.Kill, 50, 50, true),
			A(eAchievType.Kill, 30, 30, true),
			A(eAchievType.Kill, 20, 0, true),
			A(eAchievType.Kill, 25, 0),
			A(eAchievType.Kill, 10, 30),
			A(eAchievType.VoidTap, 10, 20),
			A(eAchievType.Combo, 5, 40, true),
			A(eAchievType.Bomb, 5, 50, true),
			A(eAchievType.Level, 10, 100),
			A(eAchievType.Level, 10, 100),
			A(eAchievType.Level, 10, 100),
			A(eAchievType.Hunter, 2, 100),
			A(eAchievType.Night, 20, 0),
			A(eAchievType.Ladybug, 5, 20),
		};
		// After these patches, entry 5 counts 30 flies and entries 6 and 7 reward a pattern-1
		// Beatle or Ant instead of coins. Entry 8 counts 10 cockroaches in the Kitchen only, and
		// entries 12 to 14 tie each Level goal to one mode.
		list[5].target = eInsectType.Fly;
		list[6].target = eInsectType.Beatle; list[6].reward = eRewardType.Insect; list[6].insectRW = new InsectReward { type = eInsectType.Beatle, pattern = 1 };
		list[7].target = eInsectType.Ant; list[7].reward = eRewardType.Insect; list[7].insectRW = new InsectReward { type = eInsectType.Ant, pattern = 1 };
		list[8].target = eInsectType.Cockroach; list[8].place = eEnvironnement.Kitchen;
		list[12].mode = eGameMode.Invasion; list[13].mode = eGameMode.TimeAttack; list[14].mode = eGameMode.DefendThePizza;
		list[15].inGame = false; // the Collector counts insects unlocked by redeeming, not play
		// Entry 16 counts 20 kills at night and rewards a pattern-1 Moth.
		list[16].night = true; list[16].reward = eRewardType.Insect; list[16].insectRW = new InsectReward { type = eInsectType.Moth, pattern = 1 };
		list[17].target = eInsectType.LadyBug;
		// Every entry gets its index as ID and "ach_" plus that index as both platform ids: for
		// example, the Bomb entry at index 11 gets "ach_11".
		for (int i = 0; i < list.Count; i++)
		{
			list[i].ID = i;
			list[i].AndroidID = "ach_" + i;
			list[i].IosID = "ach_" + i;
		}
		return list;
	}

	// one entry per insect kind and colour
	static List<InsectStr> Pokedex()
	{
		// Pairs each insect kind with the enum that numbers its colour patterns. GoldBeatle has no
		// such enum and gets the single pattern 0.
		KeyValuePair<eInsectType, Type>[] kinds =
		{
			new KeyValuePair<eInsectType, Type>(eInsectType.Fly, typeof(InsectColorEnum.cFly)),
			new KeyValuePair<eInsectType, Type>(eInsectType.BigFly, typeof(InsectColorEnum.cFuriousFly)),
			new KeyValuePair<eInsectType, Type>(eInsectType.LadyBug, typeof(InsectColorEnum.cLadyBug)),
			new KeyValuePair<eInsectType, Type>(eInsectType.Moth, typeof(InsectColorEnum.cMoth)),
			new KeyValuePair<eInsectType, Type>(eInsectType.BigSpider, typeof(InsectColorEnum.cSpider)),
			new KeyValuePair<eInsectType, Type>(eInsectType.Ant, typeof(InsectColorEnum.cAnt)),
			new KeyValuePair<eInsectType, Type>(eInsectType.Beatle, typeof(InsectColorEnum.cBeatle)),
			new KeyValuePair<eInsectType, Type>(eInsectType.Caterpillar, typeof(InsectColorEnum.cCaterpillar)),
			new KeyValuePair<eInsectType, Type>(eInsectType.Cockroach, typeof(InsectColorEnum.cCockroach)),
			new KeyValuePair<eInsectType, Type>(eInsectType.GoldBeatle, null),
		};
		List<InsectStr> list = new List<InsectStr>();
		foreach (KeyValuePair<eInsectType, Type> k in kinds)
			foreach (int pattern in k.Value == null ? new[] { 0 } : Enum.GetValues(k.Value).Cast<int>().Where(v => v >= 0))
				list.Add(new InsectStr { type = k.Key, pattern = pattern, _name = Common.BuildString(k.Key, pattern), i = list.Count });
		return list;
	}

	// a clip per field, named after it
	static void Sounds(AudioCollection c)
	{
		// Each public RefAudioClip field gets one clip named after the field. Each RefAudioClip[]
		// field gets two clips, named after the field with 1 and 2 appended. Fields of other types
		// are left untouched.
		foreach (FieldInfo f in typeof(AudioCollection).GetFields())
		{
			if (f.FieldType == typeof(RefAudioClip))
				f.SetValue(c, new RefAudioClip { clip = new AudioClip { name = f.Name } });
			else if (f.FieldType == typeof(RefAudioClip[]))
				f.SetValue(c, new[] { 1, 2 }.Select(i => new RefAudioClip { clip = new AudioClip { name = f.Name + i } }).ToArray());
		}
	}
}
