/*
 * Plays the game as a player would, through Player.Do scripts of clicks, taps, waits and show
 * dumps, and checks both the printed screen and the counters kept on the Globals singleton. Each
 * fact starts from Home, which builds a player, marks chosen achievements done and takes it past
 * the first start; Invasion and Smash then move that player into a game and kill insects by
 * tapping them. Some facts call AchievementsManager and AchievementsFactory directly once a game
 * runs, so their counters move as in play without any taps. Saved data carried across starts goes
 * through Player.Data.
 */
using System;
using System.Linq;
using System.Text;
using GlobalEnums;
using UnityEngine;
using Xunit;

public class AchievementsTests
{
	/// <summary>
	/// Read through Globals.Instance on every use, so it follows the current instance instead of
	/// keeping one.
	/// </summary>
	static Globals G { get { return Globals.Instance; } }

	/// <summary>
	/// finished_achievements is keyed by the id as a string, so 5 reads the entry "5".
	/// </summary>
	static bool Done(int id) { return G.finished_achievements[id.ToString()]; }

	/// <summary>A player (signed in on a first start) past the tutorial, with the achievements done given, at home.</summary>
	static Player Home(int seed, string data = null, params int[] done)
	{
		Player p = new Player(seed, data);
		// Marked before the first wait, so the start-up frames that run during it already see
		// these achievements as done.
		foreach (int id in done) G.finished_achievements[id.ToString()] = true;
		p.Do("wait 3");
		// Cleared only after the wait, so the first start has already run when later menus read
		// it.
		G.firstPlay.val = false;
		return p;
	}

	/// <summary>From home into an Invasion game.</summary>
	static string Invasion(Player p)
	{
		// Returns the host's log of the whole walk from the home screen through the mode picker to
		// a launched game.
		return p.Do("click btn_play\nwait 3\nclick btn_invasion\nwait 3\nclick btn_launch\nwait 5");
	}

	/// <summary>Taps every insect but the ladybugs, every 0.3 s, and returns what the host printed.</summary>
	static string Smash(Player p, float seconds)
	{
		StringBuilder log = new StringBuilder();
		// With 6 seconds the step of 0.3 gives about twenty rounds; float rounding can add one
		// more.
		for (float t = 0; t < seconds; t += 0.3f)
		{
			// Ladybugs are left alone, as are disabled or dead insects, so only pests are tapped.
			foreach (Insect i in UnityEngine.Object.FindObjectsOfType<Insect>().Where(i => i.enabled && !i.dead && i.type != eInsectType.LadyBug))
			{
				Vector2 s = Device.ScreenPoint(i.gameObject);
				// Points outside the 900 by 1400 screen are skipped, so insects still off screen
				// are not tapped.
				if (s.x > 0 && s.x < 900 && s.y > 0 && s.y < 1400) log.Append(p.Do("tap " + Mathf.RoundToInt(s.x) + " " + Mathf.RoundToInt(s.y)));
			}
			// show is appended each round so notifications that come and go during play are caught
			// in the log.
			log.Append(p.Do("wait 0.3\nshow"));
		}
		return log.ToString();
	}

	[Fact]
	public void IndexCountsKillsAndThePopupStepsOverLockedInsects()
	{
		Player p = Home(3);
		Invasion(p);
		Smash(p, 6);
		// killPerInsect is keyed by Common.BuildString of type and pattern, here the plain fly
		// with pattern 0.
		int flies = G.killPerInsect[Common.BuildString(eInsectType.Fly, 0)];
		Assert.True(flies > 0);
		string index = p.Do("click btn_pause\nwait 1\nclick btn_pause_index\nwait 1\nshow");
		Assert.Contains("txt_name: Black fly\ntxt_desc: The common fly. One tap is enough.\ntxt_killed: Smashed: " + flies, index);
		Assert.Contains("txt_name: ???", index);
		// The fly is still flagged new until its popup is opened below.
		Assert.True(G.newInsect[Common.BuildString(eInsectType.Fly, 0)]);

		string popup = p.Do("click index_element(Clone)\nwait 0.5\nshow");
		Assert.Contains("popup_name: Black fly", popup);
		Assert.Contains("popup_achiev_0_desc: Smash 30 of this insect: fly", popup);
		Assert.False(G.newInsect[Common.BuildString(eInsectType.Fly, 0)]);
		// next skips the two locked flies to the night one; previous from the first wraps to the last
		Assert.Contains("popup_name: Blue fly", p.Do("click btn_popup_next\nwait 0.5\nshow"));
		// From the blue fly the first previous goes back to the black fly, and the second wraps to
		// the last insect, the golden beetle.
		Assert.Contains("popup_name: Golden beetle", p.Do("click btn_popup_previous\nclick btn_popup_previous\nwait 0.5\nshow"));
		string closed = p.Do("click btn_popup_close\nwait 0.5\nshow");
		Assert.DoesNotContain("popup_name", closed);
		Assert.DoesNotContain("Exception", index + popup + closed);
	}

	[Fact]
	public void RedeemingPaysCoinsOrUnlocksTheInsectOnceEach()
	{
		// done: 30 flies (30 coins), 20 beetles (the red beetle), 25 ants (the red ant)
		Player p = Home(4, null, 5, 6, 7);
		string page = p.Do("click btn_index\nwait 3\nclick btn_index_achievements\nwait 2\nshow");
		// The home coin count starts at 0, so each payment below can be read off directly.
		Assert.Contains("txt_coin2: 0", page);
		Assert.Contains("achiev_title: Collector\nachiev_desc: Unlock 2 insects\nachiev_coins: 100\nachiev_progress: 0/2", page);

		Assert.Contains("puDesc: You earned 30 coins!", p.Do("click btn_redeem\nwait 0.5\nshow"));
		// The shown count reaches 30 only after the wait; the saved coins are checked right after.
		Assert.Contains("txt_coin2: 30", p.Do("wait 4\nshow"));
		Assert.Equal(30, G.coins_count.val);
		Assert.Contains("puDesc: New insect unlocked: Red beetle", p.Do("click btn_redeem\nwait 0.5\nshow"));
		Assert.True(G.unlockedInsect["BeatleRED"] && G.newInsect["BeatleRED"]);
		// the second insect unlocked finishes the Collector, which then has its own button
		p.Do("wait 2\nclick btn_redeem\nwait 2");
		Assert.True(G.unlockedInsect["AntRED"] && Done(15));
		Assert.Contains("puDesc: You earned 100 coins!", p.Do("click btn_redeem\nwait 0.5\nshow"));
		// each reward is paid once: no button is left
		Assert.Contains("error: no active object btn_redeem", p.Do("wait 4\nclick btn_redeem"));
		// 30 from the flies and 100 from the Collector; the two unlocks pay no coins.
		Assert.Equal(130, G.coins_count.val);
		string insects = p.Do("click btn_index_insects\nwait 1\nshow");
		Assert.Contains("txt_name: Red beetle", insects);
		Assert.DoesNotContain("Exception", page + insects);
	}

	[Fact]
	public void AGameMovesItsAchievementsAndPlayGamesGetsThem()
	{
		Player p = Home(5);
		string social = p.Do("click btn_facebook\nwait 0.5\nshow");
		// The Facebook button finishes achievement 0, which is passed to the plugin as
		// android_ach_0 and shown in a popup.
		Assert.Contains("[plugin] GameServices.Achievements.unlock android_ach_0", social);
		Assert.Contains("puDesc: New achievement: Social bug", social);

		Invasion(p);
		// a pause and resume, then the app to the background and back: tracking goes on after each
		string log = p.Do("click btn_pause\nwait 1\nclick btn_resume\nwait 2\npause\nresume\nclick btn_resume\nwait 2");
		// Ten taps at one fixed point; ten void taps are what finish Butterfingers in the fact on
		// levels and combos below.
		for (int i = 0; i < 10; i++) log += p.Do("tap 850 1000\nwait 0.1");
		log += Smash(p, 36);
		Assert.Contains("notif: New achievement: Butterfingers", log);
		Assert.Contains("notif: New achievement: Combo master", log);
		Assert.Contains("notif: New achievement: Goal 30: fly", log);
		string end = p.Do("click btn_pause\nwait 1\nclick btn_pause_menu\nwait 6");
		// These unlocks show in the log of leaving the game for the menu.
		foreach (int id in new[] { 5, 9, 10 })
			Assert.Contains("[plugin] GameServices.Achievements.unlock android_ach_" + id, end);
		// the progress of the rest is kept: every kill counted for "Smash 50 insects"
		int kills = InsectList.I.pokedex.Sum(i => G.killPerInsect[Common.BuildString(i.type, i.pattern)]);
		// Progress of achievement 4 equals the sum of every pokedex insect's kills, so no kill was
		// lost over the pause and the background.
		Assert.Equal(kills, G.achiev_progress["4"]);
		Assert.Contains("achiev_desc: Smash 50 insects\nachiev_coins: 50\nachiev_progress: " + kills + "/50",
			p.Do("click btn_index\nwait 3\nclick btn_index_achievements\nwait 2\nshow"));
		Assert.DoesNotContain("Exception", log + end);
	}

	[Fact]
	public void TheDailyQuestComesBackCountsInPlayAndPaysOnce()
	{
		// "Smash 30 flies" done on one start comes back as the daily quest on the next
		Player first = Home(6, null, 5);
		// A first start draws no quest, as nothing was done on an earlier start.
		Assert.Equal(-1, G.dq_id.val);
		Player p = Home(6, first.Data);
		Assert.Equal(5, G.dq_id.val);
		Assert.Equal(30, G.dq_coins.val);
		Assert.False(G.dq_collected.val || G.dq_done.val);
		Assert.Contains("achiev_0_desc: Smash 30 of this insect: fly\nachiev_0_coins: 30", p.Do("click btn_play\nwait 3\nclick btn_invasion\nwait 3\nshow"));

		// Three more fly kills then finish the quest of 30.
		G.dq_progress.val = 27;
		string game = p.Do("click btn_launch\nwait 5") + Smash(p, 6);
		Assert.True(G.dq_done.val);
		Assert.Contains("notif: New achievement: Goal 30: fly", game);

		// Facebook's achievement refreshes the index's rows as it opens; the quest still pays once
		p.Do("click btn_pause\nwait 1\nclick btn_pause_menu\nwait 6\nclick btn_facebook\nwait 2\nclick btn_index\nwait 3\nclick btn_index_achievements\nwait 2");
		int coins = G.coins_count.val;
		string redeem = p.Do("click btn_redeem\nwait 0.5\nshow");
		Assert.Contains("puDesc: You earned 30 coins!", redeem);
		// Exactly one line schedules the mission alert a day (86400 s) ahead, so the redeem is not
		// run twice.
		Assert.Single(redeem.Split('\n'), l => l.Contains("Alerts.add in 86400s") && l.Contains("Notif/Mission"));
		Assert.Equal(coins + 30, G.coins_count.val);
		Assert.True(G.dq_collected.val);
		Assert.Contains("coins_count: " + (coins + 30), p.Do("wait 4\nclick btn_index_back\nwait 3\nshow"));

		// no new quest the same day
		Home(6, p.Data);
		// A start on the same day keeps quest 5 and its collected flag.
		Assert.Equal(5, G.dq_id.val);
		Assert.True(G.dq_collected.val);
		Assert.DoesNotContain("Exception", game + redeem);
	}

	[Fact]
	public void AKillMovesTheAchievementsOfAllInsectsItsInsectItsPlaceAndTheNight()
	{
		Player p = Home(7);
		Invasion(p);
		AchievementsManager m = AchievementsManager.I;
		// by day in the garden: not the kitchen's cockroaches (8) nor the night's (16)
		m.PrepareInGameChecking(eEnvironnement.Garden, false);
		m.AddKill(eInsectType.Fly, 0);
		m.AddKill(eInsectType.Cockroach, 0);
		m.SetEnvironnement(eEnvironnement.Kitchen);
		m.AddKill(eInsectType.Cockroach, 0);
		m.AddKill(eInsectType.LadyBug, 0);
		m.Pause(true);
		// Trace: fly, garden cockroach, kitchen cockroach and ladybug give 4 kills for 4 and one
		// each for 5, 8 and 17; the garden cockroach does not count for 8, and nothing counts for
		// 16 by day.
		Assert.Equal(new[] { 4, 1, 0, 0, 1, 0, 1 }, new[] { 4, 5, 6, 7, 8, 16, 17 }.Select(id => G.achiev_progress[id.ToString()]));
		// at night the night's move too; in the tutorial nothing does
		m.PrepareInGameChecking(eEnvironnement.Kitchen, true);
		m.AddKill(eInsectType.Ant, 0);
		G.mode = eGameMode.Tutorial;
		// This kill, made in the tutorial mode, counts nowhere.
		m.AddKill(eInsectType.Ant, 0);
		G.mode = eGameMode.Invasion;
		for (int i = 0; i < 29; i++) m.AddKill(eInsectType.Fly, 1);
		Assert.True(Done(5));
		m.EndOfGame();
		// Trace: 4 has 4 + 1 ant + 29 flies = 34, still under 50; 5 has 1 + 29 = 30; 7 has the one
		// ant; 16 shows 20 with 30 night kills behind it, and is done.
		Assert.Equal(new[] { 34, 30, 1, 20 }, new[] { 4, 5, 7, 16 }.Select(id => G.achiev_progress[id.ToString()]));
		Assert.True(Done(16));
		Assert.False(Done(4));
		string shown = p.Do("wait 0.1\nshow\nwait 2.5\nshow");
		Assert.Contains("notif: New achievement: Night hunter", shown);
		Assert.Contains("notif: New achievement: Goal 30: fly", shown);
		Assert.DoesNotContain("Exception", shown);
	}

	[Fact]
	public void LevelsCombosBombsVoidTapsAndTheDailyQuestFinishInPlay()
	{
		Player p = Home(8);
		Invasion(p);
		AchievementsManager m = AchievementsManager.I;
		// 10 is already done yet is the daily quest, so the combo of 5 must still finish the
		// quest.
		G.finished_achievements["10"] = true;
		G.dq_id.val = 10;
		G.dq_done.val = false;
		m.PrepareInGameChecking(eEnvironnement.Kitchen, false);
		m.AddLevel(9);
		m.CheckCombo(4);
		m.CheckBomb(4);
		for (int i = 0; i < 9; i++) m.AddVoid();
		// Each counter is one below its goal here: level 9, combo 4, bomb 4, nine void taps.
		Assert.False(Done(12) || Done(11) || Done(9) || G.dq_done.val);
		// Invasion's level 10, not Time Attack's; the combo of 5 is the daily quest's
		m.AddLevel(10);
		m.CheckCombo(5);
		m.CheckBomb(6);
		m.AddVoid();
		Assert.True(Done(12) && Done(11) && Done(9) && G.dq_done.val);
		Assert.False(Done(13));
		m.UnlockTutorial();
		Assert.True(Done(3));
		string log = p.Do("wait 0.1");
		// Notifications show in turn, so ten rounds of 2.5 s give all five titles time to appear
		// in the log.
		for (int i = 0; i < 10; i++) log += p.Do("show\nwait 2.5");
		log += p.Do("click btn_pause\nwait 1\nclick btn_pause_menu\nwait 4");
		foreach (string title in new[] { "Goal 10: Invasion", "Combo master", "Big bang", "Butterfingers", "Apprentice" })
			Assert.Contains("notif: New achievement: " + title, log);
		foreach (int id in new[] { 9, 11, 12 })
			Assert.Contains("[plugin] GameServices.Achievements.unlock android_ach_" + id, log);
		Assert.DoesNotContain("Exception", log);
	}

	[Fact]
	public void TheMenusPickDifferentOpenAchievementsTheModesOwnFirst()
	{
		Home(9);
		AchievementsFactory f = AchievementsFactory.I;
		for (int i = 0; i < 10; i++)
		{
			int[] t = f.GetAchievementsMenu(3, eGameMode.Invasion);
			// The mode's own open achievement, 12 for Invasion, always comes first; the other two
			// are open ones for every mode that count in play.
			Assert.Equal(12, t[0]);
			Assert.Equal(3, t.Distinct().Count());
			Assert.All(t.Skip(1), id => Assert.True(f.idMap[id].mode == eGameMode.All && f.idMap[id].inGame));
		}
		// left open: 4, 5 and Invasion's 12
		foreach (Achievementstr a in f.igAchievements.Where(a => a.ID != 4 && a.ID != 5 && a.ID != 12))
			G.finished_achievements[a.ID.ToString()] = true;
		for (int i = 0; i < 10; i++)
		{
			// Without a mode two picks are drawn, and both come from the three still open.
			Assert.Equal(2, f.GetAchievementsMenu(2).Intersect(new[] { 4, 5, 12 }).Count());
			Assert.Equal(new[] { 4, 5, 12 }, f.GetAchievementsMenu(3, eGameMode.Invasion).OrderBy(id => id));
		}
		G.finished_achievements["5"] = true;
		// 12 belongs to Invasion, so Time Attack finds only 4 and fills the empty places with -1.
		Assert.Equal(new[] { 4, -1, -1 }, f.GetAchievementsMenu(3, eGameMode.TimeAttack));
		G.finished_achievements["4"] = true;
		G.finished_achievements["12"] = true;
		Assert.Equal(new[] { -1, -1, -1 }, f.GetAchievementsMenu(3, eGameMode.Invasion));
	}

	[Fact]
	public void TheDailyQuestIsDrawnOnceADayFromFinishedDailyKinds()
	{
		Home(10);
		AchievementsFactory f = AchievementsFactory.I;
		// not collected yet, or nothing finished to draw from: no quest
		G.dq_collected.val = false;
		// An uncollected quest is kept, and then a collected one with nothing finished to draw
		// from gives -1.
		f.SetDailyQuest();
		G.dq_collected.val = true;
		f.SetDailyQuest();
		Assert.Equal(-1, G.dq_id.val);
		// 4 pays its 50 coins, 6 (an insect) 50, 100 or 150; 9 and 12 are no daily kinds
		foreach (int id in new[] { 4, 6, 9, 12 }) G.finished_achievements[id.ToString()] = true;
		var drawn = new System.Collections.Generic.HashSet<int>();
		for (int i = 0; i < 20; i++)
		{
			G.dq_collected.val = true;
			G.dq_done.val = true;
			G.dq_progress.val = 5;
			// Two days back makes the last quest old enough that a new one is drawn on each round.
			G.dq_lastDone.val = DateTime.Now.AddDays(-2);
			f.SetDailyQuest();
			drawn.Add(G.dq_id.val);
			Assert.Contains(G.dq_coins.val, G.dq_id.val == 4 ? new[] { 50 } : new[] { 50, 100, 150 });
			Assert.False(G.dq_collected.val || G.dq_done.val);
			Assert.Equal(0, G.dq_progress.val);
		}
		// Twenty draws only ever give 4 or 6, the two daily kinds among those done.
		Assert.Equal(new[] { 4, 6 }, drawn.OrderBy(id => id));
		// collected today: the same quest stays until tomorrow
		G.dq_collected.val = true;
		G.dq_lastDone.val = DateTime.Now;
		int last = G.dq_id.val;
		// Collected on this same day, so the call keeps the quest and its collected flag.
		f.SetDailyQuest();
		Assert.Equal(last, G.dq_id.val);
		Assert.True(G.dq_collected.val);
	}
}
