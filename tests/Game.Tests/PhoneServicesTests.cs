/*
 * Checks the game's calls to phone services by reading the log lines the host prints, marked
 * "[plugin]" and "[url]". It covers sign-in, cloud save and merge, reminders, the app of the day,
 * home buttons, the banner, in-app and cloud callbacks, the A/B group and the Cloud component's
 * resolvers. Tests read the log through Player.Do or Out, and read the saved cloud slot from the
 * player's data folder. Globals.Instance is the shared state set before and checked after each
 * merge. Several tests start a new Player on an existing data folder to act as a later start on
 * the same or another device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhoneServicesTests
{
	/// <summary>
	/// Captures what the host prints while code is called directly rather than through commands.
	/// </summary>
	static string Out(Action a) { return Player.Capture(a); }

	/// <summary>
	/// Reads cloud_slot_0 from the data folder as UTF-16 text (Encoding.Unicode) so tests can
	/// search the saved figures.
	/// </summary>
	static string Slot(Player p) { return Encoding.Unicode.GetString(File.ReadAllBytes(Path.Combine(p.Data, "cloud_slot_0"))); }

	/// <summary>
	/// Regex.Escape makes characters such as '.' count literally, so this counts plain occurrences.
	/// </summary>
	static int Count(string log, string s) { return Regex.Matches(log, Regex.Escape(s)).Count; }

	[Fact]
	public void PlayGamesSignsInAtFirstStartAndTheGameCenterPageSignsOutAndInAndSendsOfflineAchievements()
	{
		Player p = new Player(1);
		string log = p.Do("wait 3\nclick btn_gamecenter\nwait 1\nshow");
		HomeScript home = UnityEngine.Object.FindObjectOfType<HomeScript>();
		Assert.Contains("[plugin] GameServices.signIn", log);
		Assert.Contains("txt_connexion: Sign out", log);
		Assert.Equal("gpgs_connected", home.icnGameCenter.sprite.name);

		// btn_connexion toggles the connection. While signed in it signs out, swaps the icon and
		// disables the leaderboard button.
		Assert.Contains("txt_connexion: Sign in", p.Do("click btn_connexion\nwait 0.5\nshow"));
		Assert.Equal("gpgs_disconnected", home.icnGameCenter.sprite.name);
		Assert.False(home.btnLeaderboard.interactable);
		// While signed out, the achievement earned by btn_moregames is not sent.
		Assert.DoesNotContain("Achievements.unlock", p.Do("click back_gamecenter\nwait 1\nclick btn_moregames\nwait 1"));

		log = p.Do("click btn_gamecenter\nwait 1\nclick btn_leaderboards\nwait 0.5\nshow");
		Assert.Contains("[plugin] GameServices.signIn", log);
		// The next sign-in, started by btn_leaderboards, sends the achievement that was held back.
		Assert.Contains("[plugin] GameServices.Achievements.unlock android_ach_2", log);
		Assert.Contains("txt_connexion: Sign out", log);
		Assert.True(home.btnAchievement.interactable);
		log = p.Do("click btn_leaderboards\nclick btn_achievements");
		Assert.Contains("[plugin] GameServices.Leaderboards.showAll", log);
		Assert.Contains("[plugin] GameServices.Achievements.show", log);
	}

	[Fact]
	public void ALostGameIsSavedToTheCloudAndMergedAtTheNextSignIn()
	{
		Player p = new Player(1);
		p.Do("wait 3");
		// With firstPlay false, the tutorial is skipped and Play opens the mode selection
		// directly.
		Globals.Instance.firstPlay.val = false;
		p.Do("click btn_play\nwait 3\nclick btn_timeattack\nwait 3\nclick btn_launch\nwait 5");
		// Picks the first insect whose screen y lies between 300 and 1100. First throws if none
		// does.
		Insect fly = UnityEngine.Object.FindObjectsOfType<Insect>().First(i => Device.ScreenPoint(i.gameObject).y is > 300 and < 1100);
		Vector2 at = Device.ScreenPoint(fly.gameObject);
		// After the tap, waiting 40 seconds lets Time Attack run out. puRButton then turns down
		// the video offer.
		string log = p.Do("tap " + at.x + " " + at.y + "\nwait 40\nclick puRButton\nwait 1");
		int score = Globals.Instance.record["TimeAttack"];
		// killPerInsect is keyed by the string built from the insect's type and pattern.
		string kind = Common.BuildString(fly.type, fly.pattern);
		int kills = Globals.Instance.killPerInsect[kind];
		Assert.True(score > 0 && kills > 0);
		Assert.Contains("[plugin] GameServices.AppState.updateImmediate 0", log);
		// The slot stores a mode as "mode,level,record;", here TimeAttack at level 1 with the new
		// record.
		Assert.Contains("TimeAttack,1," + score + ";", Slot(p));
		p.Do("click btn_lost_menu\nwait 5\nclick btn_gamecenter\nwait 1\nclick btn_connexion\nwait 1");

		// the same data folder: the record lost on the device comes back, the device's better coins go up
		Player q = new Player(2, p.Data);
		// A second Player on the same data folder acts as the next start of the same device.
		q.Do("wait 3");
		Globals.Instance.record["TimeAttack"] = 0;
		Globals.Instance.coins_count.val = 500;
		log = q.Do("click btn_gamecenter\nwait 1\nclick btn_connexion\nwait 1");
		Assert.Contains("[plugin] GameServices.AppState.load 0", log);
		Assert.Equal(score, Globals.Instance.record["TimeAttack"]);
		Assert.Equal(500, Globals.Instance.coins_count.val);
		// The merge takes the cloud's record and keeps the device's larger coin count. The upload
		// then writes 500 into the slot.
		Assert.Contains("|500|", Slot(q));

		// a new device with the cloud slot alone: the first start's sign-in answers after the maps are filled, so the kills come back
		string fresh = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
		Directory.CreateDirectory(fresh);
		// The new folder holds only the cloud slot, so every figure must come from the merge.
		File.Copy(Path.Combine(q.Data, "cloud_slot_0"), Path.Combine(fresh, "cloud_slot_0"));
		new Player(3, fresh).Do("wait 3");
		Assert.Equal(kills, Globals.Instance.killPerInsect[kind]);
	}

	[Fact]
	public void NothingIsLoadedWhenNothingWasSavedAndTheDevicesSnapshotGoesUp()
	{
		Player p = new Player(1);
		string log = p.Do("wait 3");
		// "\r" is stripped so the order of load then upload matches on any line ending.
		Assert.Contains("[plugin] GameServices.AppState.load 0\n[plugin] GameServices.AppState.updateImmediate 0", log.Replace("\r", ""));
		Assert.True(Globals.Instance.firstPlay.val);
		// When the cloud holds nothing, the device's data goes up unchanged, so the slot equals
		// Globals.data.
		Assert.Equal(Globals.Instance.data, Slot(p));
	}

	[Fact]
	public void TheMergeKeepsTheBetterOfEachFigureAndSendsItBackOnlyWhenTheDeviceHeldBetter()
	{
		Player p = new Player(1);
		p.Do("wait 3");
		Globals g = Globals.Instance;
		// the cloud's figures
		g.max_level["Invasion"] = 20; g.record["Invasion"] = 1000; g.max_level["TimeAttack"] = 8; g.record["TimeAttack"] = 10;
		g.finished_achievements["5"] = true; g.collected_rewards["5"] = true;
		g.killPerInsect["Fly"] = 10; g.killPerInsect["FlyRED"] = 5; g.unlockedInsect["FlyRED"] = true;
		g.coins_count.val = 300; g.lastGift.val = new DateTime(2024, 3, 1); g.dq_lastDone.val = new DateTime(2024, 2, 1); g.dq_id.val = 5;
		// commitSnapshot stores the current figures as the cloud's copy before the device's
		// figures are set.
		CloudManager.Instance.commitSnapshot();
		// the device's
		g.max_level["Invasion"] = 25; g.record["Invasion"] = 900; g.max_level["TimeAttack"] = 3; g.record["TimeAttack"] = 50;
		g.finished_achievements["4"] = true; g.finished_achievements["5"] = false; g.collected_rewards["5"] = false;
		g.killPerInsect["Fly"] = 40; g.killPerInsect["FlyRED"] = 0; g.unlockedInsect["FlyRED"] = false;
		g.coins_count.val = 100; g.lastGift.val = new DateTime(2024, 1, 1); g.dq_lastDone.val = new DateTime(2024, 1, 1); g.dq_id.val = 4;

		// the cloud answers on the next frame
		string log = Out(() => { PluginScript.Instance.initCloud(); Engine.Step(); });
		// Each level and record keeps the larger value. Invasion level 25 beats 20 and its record
		// 1000 beats 900; TimeAttack level 8 beats 3 and its record 50 beats 10.
		Assert.Equal(new[] { 25, 1000, 8, 50 }, new[] { g.max_level["Invasion"], g.record["Invasion"], g.max_level["TimeAttack"], g.record["TimeAttack"] });
		Assert.True(g.finished_achievements["4"] && g.finished_achievements["5"] && g.collected_rewards["5"]);
		// Kills take the larger count, 40 from the device and 5 from the cloud. The unlock flag
		// follows the cloud's true.
		Assert.Equal(new[] { 40, 5 }, new[] { g.killPerInsect["Fly"], g.killPerInsect["FlyRED"] });
		Assert.True(g.unlockedInsect["FlyRED"]);
		Assert.Equal(300, g.coins_count.val);
		Assert.Equal(new DateTime(2024, 3, 1), g.lastGift.val);
		// The quest id and last-done date move together from the cloud, whose date is later.
		Assert.Equal((5, new DateTime(2024, 2, 1)), (g.dq_id.val, g.dq_lastDone.val));
		// The device held better figures, such as level 25 and kills 40, so the merged result is
		// uploaded.
		Assert.Contains("updateImmediate", log);
		Assert.Contains("Invasion,25,1000;", Slot(p));

		// a cloud better or equal everywhere is only taken
		g.dq_lastDone.val = new DateTime(2024, 4, 1);
		CloudManager.Instance.commitSnapshot();
		g.dq_lastDone.val = new DateTime(2024, 2, 1);
		g.coins_count.val = 200;
		// The cloud is now better or equal in every figure, so the merge takes it and nothing is
		// uploaded.
		log = Out(() => { PluginScript.Instance.initCloud(); Engine.Step(); });
		Assert.DoesNotContain("updateImmediate", log);
		Assert.Equal(300, g.coins_count.val);
		Assert.Equal(new DateTime(2024, 4, 1), g.dq_lastDone.val);
	}

	static IEnumerable<(int day, long seconds)> Reminders(string log)
	{
		// Regex group 1 is the delay in seconds and group 2 is the day number after "Notif/". They
		// are returned as (day, seconds).
		return Regex.Matches(log, @"Alerts\.add in (\d+)s .*Notif/(\d+)j").Select(m => (int.Parse(m.Groups[2].Value), long.Parse(m.Groups[1].Value)));
	}

	[Fact]
	public void RemindersAreScheduledAtStartAndAgainWhenTheAppGoesToTheBackground()
	{
		Player p = new Player(1);
		string log = p.Do("wait 3");
		// The day-1 reminder is due in 82800 s, which is 23 hours.
		Assert.Contains("Alerts.add in 82800s Insect Game The insects are back! Come and smash them in Insect Game. Notif/1j", log);
		Assert.Equal(new[] { 1, 3, 7, 14, 21, 28, 35 }, Reminders(log).Select(r => r.day));

		log = p.Do("pause\nresume");
		// Going to the background clears the seven scheduled reminders and schedules seven again.
		Assert.Contains("[plugin] Alerts.clear 7", log);
		Assert.Equal(7, Reminders(log).Count());
		// No raw res_notif key reaches the log, so the reminder texts are printed translated.
		Assert.DoesNotContain("res_notif", log);
	}

	[Fact]
	public void EachReminderIsItsDaysAheadAndNoneIsScheduledWithAndroidOff()
	{
		Player p = new Player(1);
		p.Do("wait 3");
		LocalNotif n = UnityEngine.Object.FindObjectOfType<LocalNotif>();
		n.notifs = new[] { new Notif { day = 2, text = new TranslatedString { key = "res_notif2" } }, new Notif { day = 10 } };
		(int day, long seconds)[] r = Reminders(p.Do("pause\nresume")).ToArray();
		Assert.Equal(new[] { 2, 10 }, r.Select(x => x.day));
		// Delays grow in proportion to the day number. A day-2 delay of 165600 s gives 828000 s
		// for day 10.
		Assert.Equal(r[0].seconds * 5, r[1].seconds);
		// Half of the day-2 delay, so one day's worth, falls between 23 and 24 hours.
		Assert.InRange(r[0].seconds / 2, 23 * 3600, 24 * 3600);

		// With Android off, backgrounding schedules and clears nothing.
		n.Android = false;
		string log = p.Do("pause\nresume");
		Assert.DoesNotContain("Alerts", log);
	}

	[Fact]
	public void TheAppOfTheDayIsAskedForAtStartShowsItsIconWhereItLoadsAndOpensItsStorePage()
	{
		Player p = new Player(1);
		Assert.Contains("[plugin] Zalrivia.sendAppOfTheDay", p.Do("wait 3"));
		RawImage icon = GameObject.Find("icn_appofday").GetComponent<RawImage>();
		string log = p.Do("click btn_appofday");
		// Before any answer has arrived, the button logs and opens the default entry.
		Assert.Contains("[plugin] Zalrivia.logAppOfDayClick 100001", log);
		Assert.Contains("[url] market://details?id=com.example.bubblepop", log);

		string png = Path.Combine(p.Data, "icon.png");
		byte[] head = new byte[24];
		Encoding.ASCII.GetBytes("\x89PNG").CopyTo(head, 0);
		// Only the PNG header's width and height fields are filled: 64 in the low byte of the
		// big-endian width and 32 in the low byte of the height.
		head[19] = 64; head[23] = 32;
		File.WriteAllBytes(png, head);
		// The answer's fields are separated by '§': package, icon file URL, id and store URL.
		new MyEventHandler().Mmusia_AppOfTheDayReady("com.example.fruitslice§file://" + png + "§100002§market://details?id=com.example.fruitslice");
		for (int i = 0; i < 100 && !icon.enabled; i++) { p.Do("wait 0.05"); System.Threading.Thread.Sleep(20); }   // the fetch runs on its own thread
		Assert.True(icon.enabled);
		// The texture's 64 by 32 size shows that the icon was loaded from the file written above.
		Assert.Equal((64, 32), (icon.texture.width, icon.texture.height));
		Assert.Contains("[url] market://details?id=com.example.fruitslice", p.Do("click btn_appofday"));
	}

	[Fact]
	public void EachHomeButtonDoesItsCallAndTheSocialOnesUnlockTheirAchievements()
	{
		Player p = new Player(1);
		string log = p.Do("wait 3\nclick btn_moregames\nclick btn_othergames\nclick btn_facebook\nclick btn_share\nclick btn_settings\nwait 3\nclick btn_newsletter\nclick btn_privacy");
		Assert.Contains("[plugin] Mmusia.showMoreGames", log);
		Assert.Contains("[plugin] Mmusia.showOtherGames", log);
		Assert.Contains("[url] http://www.facebook.com/", log);
		Assert.Contains("[plugin] Core.share I'm smashing bugs in Insect Game! Get it here: http://goo.gl/egRb8T Play Insect Game Share Insect Game http://goo.gl/egRb8T", log);
		Assert.Contains("[plugin] Mmusia.showNews", log);
		Assert.Contains("[url] http://www.renrivan.example/privacypolicy/", log);
		foreach (string t in new[] { "NewsLetter", "MoreGames", "OtherGames", "Policies", "Facebook", "Share" })
			Assert.Contains("trackAndDispatch Home/" + t, log);
		// Achievements 0 to 2 are finished by these buttons and achievement 3 is not.
		Assert.Equal(new[] { true, true, true, false }, new[] { "0", "1", "2", "3" }.Select(id => Globals.Instance.finished_achievements[id]));
		Assert.Contains("[plugin] GameServices.Achievements.unlock android_ach_1", log);
	}

	[Fact]
	public void TheBannerShowsAroundTheMenusAndTheGameOnItsSizedPlaceholder()
	{
		Player p = new Player(1);
		p.Do("wait 3");
		RectTransform banner = (RectTransform)GameObject.Find("AdsBanner").transform;
		// The banner placeholder is 660 by 110, anchored at the bottom centre.
		Assert.Equal((new Vector2(660, 110), new Vector2(0.5f, 0)), (banner.sizeDelta, banner.anchorMin));

		string log = p.Do("click btn_settings\nwait 3\nclick back_settings\nwait 3");
		// The banner is shown on entering Settings and hidden after leaving it.
		Assert.Matches(@"Home/Settings(.|\n)*showAds 0(.|\n)*hideAds 0", log);
		Globals.Instance.firstPlay.val = false;
		log = p.Do("click btn_play\nwait 3\nclick btn_invasion\nwait 3\nclick btn_launch\nwait 5");
		// The banner is hidden on the way to the game and shown again once the game starts.
		Assert.Matches(@"Home/Invasion(.|\n)*hideAds 0(.|\n)*Game/Invasion/Start/0001(.|\n)*showAds 0", log);
		Assert.Contains("hideAds 0", p.Do("click btn_pause\nwait 1\nclick btn_pause_menu\nwait 4"));
	}

	[Fact]
	public void PluginEntryPointsNoScreenCallsAnswerAsWrittenAndTheStoreSaysNotBought()
	{
		Player p = new Player(1);
		p.Do("wait 3");
		PluginScript ps = PluginScript.Instance;
		List<string> got = new List<string>();
		ps.InAppTransaction += (b, t, id) => got.Add("tx " + b + " " + t + " " + id);
		ps.InAppPrice += (id, price) => got.Add("price " + id + " " + price);
		ps.CloudData += d => got.Add("data " + Encoding.UTF8.GetString(d));
		ps.CloudChange += kv => got.Add("change " + kv);
		ps.CloudFinish += () => got.Add("finish");
		// Adding no_ads to listInApp makes its price and transactions reach the events. The
		// "other" product gets neither.
		ps.listInApp.Add(new PluginProps.InApp { identifier = "no_ads" });
		string log = Out(() =>
		{
			// A show before the ad is loaded, and a second show before it closes, both do nothing.
			// Only one showInterstitialAd is printed, and closing it preloads the next ad.
			ps.InterstitielShow();
			ps.NotifyInterstitielLoaded();
			ps.InterstitielShow();
			ps.InterstitielShow();
			ps.NotifyInterstitielClosed();
			// The purchase is requested under the lowercase id no_ads.
			ps.showBuyFeature("No_Ads", "title", "desc");
			ps.restorePurchases();
			// Answers have the form "id/price". Only the listed product fires InAppPrice and is
			// returned by getPrice.
			ps.retrievePrice("other/1.99");
			ps.retrievePrice("no_ads/0.99");
			// Answers have the form "code/id". Here 3 gives a failed transaction and 6 a bought
			// one.
			ps.transactionNok("3/no_ads");
			ps.transactionOk("6/no_ads");
			// The base64 text is decoded into the bytes handed to CloudData.
			ps.DataCloud(Convert.ToBase64String(Encoding.UTF8.GetBytes("abc")));
			ps.changeCloudValue("k=v");
			ps.finishChangeCloud("");
		});
		Assert.Equal(1, Count(log, "Adskit.showInterstitialAd 0"));
		Assert.Matches(@"showInterstitialAd 0\s+\[plugin\] Adskit.preloadInterstitialAd 0", log);
		Assert.Contains("[plugin] Inapp.requestPurchase no_ads", log);
		Assert.Contains("[plugin] Inapp.requestRestoreTransactions", log);
		Assert.Equal(new[] { "price no_ads 0.99", "tx False InAppFailed no_ads", "tx True InAppBuyed no_ads", "data abc", "change k=v", "finish" }, got);
		Assert.Equal("0.99", ps.getPrice("no_ads"));
		Assert.Null(ps.getPrice("other"));
	}

	[Fact]
	public void TheFirstStartDrawsAnABGroupThatIsSavedAndTrackedAtEachLoading()
	{
		Player p = new Player(1);
		// The group is drawn when the Player is built and saved in PlayerPrefs as 1 or 2.
		int group = PlayerPrefs.GetInt("abtesting_group");
		Assert.InRange(group, 1, 2);
		Assert.Contains("trackAndDispatch ABTesting/group" + group + "/version1", p.Do("wait 3\nclick btn_play\nwait 2"));
		// A later start on the same data folder keeps the saved group.
		new Player(2, p.Data);
		Assert.Equal(group, PlayerPrefs.GetInt("abtesting_group"));
	}

	static int Draw(params int[] repartitions)
	{
		GameObject g = new GameObject("ab");
		// Activating the object runs the draw, so its fields must be set while it is inactive.
		g.SetActive(false);
		ABTesting ab = g.AddComponent<ABTesting>();
		ab.ngroups = repartitions.Length;
		ab.repartitions = repartitions;
		ab.version = "2";
		g.SetActive(true);
		return ab.group;
	}

	[Fact]
	public void TheABGroupIsDrawnByTheRepartitionOnlyWhenNoneIsSaved()
	{
		Player p = new Player(1);
		// The saved key is deleted before each draw so a fresh draw happens. With a weight of 5 on
		// only one group, the draw picks that group, giving 1, 2 and 3.
		int[] groups = Enumerable.Range(0, 3).Select(i => { PlayerPrefs.DeleteKey("abtesting_group"); return Draw(i == 0 ? 5 : 0, i == 1 ? 5 : 0, i == 2 ? 5 : 0); }).ToArray();
		Assert.Equal(new[] { 1, 2, 3 }, groups);
		// The saved group 3 stays even though the weights favour group 1.
		Assert.Equal(3, Draw(5, 0, 0));
		int first = Enumerable.Range(0, 200).Count(i => { PlayerPrefs.DeleteKey("abtesting_group"); return Draw(1, 3) == 1; });
		// Weights 1 and 3 give group 1 about 50 draws out of 200. The range 30 to 70 leaves room
		// for chance.
		Assert.InRange(first, 30, 70);
	}

	static T Pref<T>(string field) where T : ScriptFieldRoot, new()
	{
		// Points a preference at the Globals field of that name.
		return new T { mb = Globals.Instance.gameObject, ty = "Globals", field = field };
	}

	[Fact]
	public void TheCloudComponentSendsFiveSecondsAfterAChangeAndMergesByEachResolver()
	{
		Player p = new Player(1);
		p.Do("wait 3");
		PluginScript.Instance.GPGSLogout();
		Globals g = Globals.Instance;
		GameObject o = new GameObject("Cloud");
		// The resolver lists are set while the object is inactive, and activation starts the
		// component.
		o.SetActive(false);
		Cloud c = o.AddComponent<Cloud>();
		c.preferencesBool = new List<Cloud.PlayerPreferenceBoolData>
		{
			new Cloud.PlayerPreferenceBoolData { pref = Pref<ScriptFieldPlayerPreferenceBool>("playSound"), solve = Cloud.PlayerPreferenceBoolData.resolver.resolveAnd },
			new Cloud.PlayerPreferenceBoolData { pref = Pref<ScriptFieldPlayerPreferenceBool>("dq_done"), solve = Cloud.PlayerPreferenceBoolData.resolver.resolveOr },
		};
		c.preferencesInt = new List<Cloud.PlayerPreferenceIntData>
		{
			new Cloud.PlayerPreferenceIntData { pref = Pref<ScriptFieldPlayerPreference>("coins_count"), solve = Cloud.PlayerPreferenceIntData.resolver.resolveLarger },
			new Cloud.PlayerPreferenceIntData { pref = Pref<ScriptFieldPlayerPreference>("dq_id"), solve = Cloud.PlayerPreferenceIntData.resolver.resolveSmaller },
		};
		c.preferencesDateTime = new List<Cloud.PlayerPreferenceDateTimeData>
		{
			new Cloud.PlayerPreferenceDateTimeData { pref = Pref<ScriptFieldPlayerPreferenceDateTime>("dq_lastDone"), solve = Cloud.PlayerPreferenceDateTimeData.resolver.resolveSmaller },
			new Cloud.PlayerPreferenceDateTimeData { pref = Pref<ScriptFieldPlayerPreferenceDateTime>("lastGift"), solve = Cloud.PlayerPreferenceDateTimeData.resolver.resolveLarger },
		};
		c.dataBehaviour = new List<Cloud.DataBehaviour>();
		c.dataProviders = new List<Cloud.DataProvider>();
		c.version = new Cloud.DataVersion();
		o.SetActive(true);
		p.Do("wait 6");

		g.coins_count.val = 70; g.dq_id.val = 3; g.dq_done.val = false;
		g.dq_lastDone.val = new DateTime(2024, 2, 1); g.lastGift.val = new DateTime(2024, 2, 1);
		Assert.DoesNotContain("updateImmediate", p.Do("wait 4.9"));
		// The change is sent five seconds after it happens: nothing by 4.9 s, and the upload by
		// 5.1 s.
		Assert.Contains("[plugin] GameServices.AppState.updateImmediate 0 <", p.Do("wait 0.2"));
		byte[] saved = File.ReadAllBytes(Path.Combine(p.Data, "cloud_slot_0"));

		g.playSound.val = false; g.dq_done.val = true; g.coins_count.val = 40; g.dq_id.val = 5;
		g.dq_lastDone.val = new DateTime(2024, 3, 1); g.lastGift.val = new DateTime(2024, 1, 1);
		// A null answer merges nothing, so coins stay at 40.
		c.GameServices_onStateLoaded(0, 0, null);
		Assert.Equal(40, g.coins_count.val);
		c.GameServices_onStateLoaded(0, 0, saved.Take(saved.Length - 4).ToArray());
		// The values are merged against the saved ones. playSound is false AND true, giving false;
		// dq_done is OR, giving true; coins take the larger, 70 over 40; dq_id takes the smaller,
		// 3 over 5.
		Assert.Equal((false, true, 70, 3), (g.playSound.val, g.dq_done.val, g.coins_count.val, g.dq_id.val));
		// dq_lastDone takes the earlier, saved date. lastGift keeps the device's value in this
		// load.
		Assert.Equal((new DateTime(2024, 2, 1), new DateTime(2024, 1, 1)), (g.dq_lastDone.val, g.lastGift.val));

		// A conflict merges the full saved copy, which raises lastGift. The resolved data is then
		// sent back with its byte count.
		string log = Out(() => c.GameServices_onStateConflict(0, "v2", null, saved));
		Assert.Equal(new DateTime(2024, 2, 1), g.lastGift.val);
		Assert.Contains("[plugin] GameServices.AppState.resolve 0 v2 <" + saved.Length + " bytes>", log);
	}
}
