/*
 * Tests the mode launcher reached from the Home scene: its labels, the level grid and its locks,
 * the daily quest, and the video offer that doubles the coins of the next game. Each test builds a
 * player with HomeTests.Saved and drives it with scripted commands. The tests then check the
 * printed page, the objects found in the scene and Globals.Instance.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The launcher and its double coins, played through the Home scene.</summary>
public class LauncherTests
{
	/// <summary>
	/// The common path from Home to the Invasion launcher, giving the page time to load.
	/// </summary>
	const string ToInvasion = "wait 3\nclick btn_play\nwait 3\nclick btn_invasion\nwait 3";

	static Button Level(string name)
	{
		// Finds a level button by its object name. Single throws if the name matches no button or
		// more than one.
		return Object.FindObjectsOfType<LevelSelectScript>().Single(l => l.name == name).GetComponent<Button>();
	}

	[Fact]
	public void TheLauncherShowsTheModeAndPlaysTheChosenLevel()
	{
		Player p = HomeTests.Saved("'max_level[Invasion]':'25','record[Invasion]':'1234'");
		string launcher = p.Do(ToInvasion + "\nshow");
		Assert.Contains("mode_name: Invasion", launcher);
		Assert.Contains("mode_desc: Smash the insects before 30 of them fill the screen!", launcher);
		Assert.Contains("best_score: Best score: 1234", launcher);
		// The launcher starts at the first level, Kitchen, even though the max level is 25.
		Assert.Contains("current_level_l: Kitchen", launcher);
		// Expects three achievement rows that each have a description.
		Assert.Equal(3, Regex.Matches(launcher, @"achiev_\d_desc: \w").Count);

		string grid = p.Do("click btn_level\nwait 1\nshow");
		// Expects 31 grid rows. Picnic - 40 followed by Kitchen - 50 shows the place names
		// wrapping after five.
		Assert.Equal(31, Regex.Matches(grid, "txt_level: ").Count);
		Assert.Contains("txt_level: Picnic - 40\ntxt_level: Kitchen - 50\n", grid);
		// Clicking a row by its name sets both the label and start_level, here 20.
		Assert.Contains("current_level_l: Terrace - 20", p.Do("click Terrace - 20\nwait 0.5\nshow"));
		Assert.Equal(20, Globals.Instance.start_level);
		Assert.Contains("== Game", p.Do("click btn_launch\nwait 4\nshow"));
		Assert.Equal(GlobalEnums.eGameMode.Invasion, Globals.Instance.mode);
	}

	[Fact]
	public void TheLevelGridLocksPlacesBeyondTheMaxLevelAndFreeStyleOpensFive()
	{
		Player p = HomeTests.Saved("'max_level[Invasion]':'25'");
		p.Do(ToInvasion + "\nclick btn_level\nwait 1");
		Assert.True(Level("Terrace - 20").interactable);
		Assert.False(Level("Bathroom - 30").interactable);
		// Clicking a locked row changes nothing: the label stays Kitchen and start_level stays 1.
		string locked = p.Do("click Bathroom - 30\nwait 0.5\nshow");
		Assert.Contains("current_level_s: Kitchen", locked);
		Assert.Equal(1, Globals.Instance.start_level);

		// Free Style's grid lists the five places without numbers. Picking Picnic still sets
		// start_level to 40.
		string free = p.Do("click btn_level_close\nkey Escape\nwait 3\nclick btn_freestyle\nwait 3\nclick btn_level\nwait 1\nshow");
		Assert.Equal(5, Regex.Matches(free, "txt_level: ").Count);
		Assert.Contains("txt_level: Kitchen\ntxt_level: Garden\ntxt_level: Terrace\ntxt_level: Bathroom\ntxt_level: Picnic\n", free);
		p.Do("click Picnic\nwait 0.5");
		Assert.Equal(40, Globals.Instance.start_level);
		// another mode's launcher starts again at its first row
		p.Do("key Escape\nwait 3\nclick btn_invasion\nwait 3");
		Assert.Equal(1, Globals.Instance.start_level);
	}

	[Fact]
	public void TheDailyQuestComesFirstAndAllDoneIsSaid()
	{
		// A saved daily quest fills the first achievement row with its coins, and its id goes to
		// achiev_0.
		Player p = HomeTests.Saved("'dq_id':9,'dq_coins':40");
		string quest = p.Do(ToInvasion + "\nshow");
		Assert.Contains("achiev_0_desc: Tap 10 times where there is no insect\nachiev_0_coins: 40\n", quest);
		Assert.Equal(9, Globals.Instance.achiev_0);

		// Marks achievements 0 to 18 finished with dq_collected at 0. The launcher then shows the
		// all-done text instead of the rows.
		p = HomeTests.Saved("'dq_collected':0," + string.Join(",", Enumerable.Range(0, 19).Select(i => "'finished_achievements[" + i + "]':'t'")));
		string done = p.Do(ToInvasion + "\nshow");
		Assert.Contains("allAchievtxt: All achievements done!", done);
		Assert.DoesNotContain("achiev_0_desc", done);
	}

	/// <summary>Smashes the insects (ladybugs spared) until a coin drops, taps it and shows.</summary>
	static string PickACoin(Player p)
	{
		// Tries up to 100 rounds and returns "" if no coin ever drops. Coordinates may be negative
		// because objects can sit partly off screen.
		for (int i = 0; i < 100; i++)
		{
			string s = p.Do("show");
			Match coin = Regex.Match(s, @"bonus Coins at (-?\d+),(-?\d+)");
			if (coin.Success) return p.Do("tap " + coin.Groups[1] + " " + coin.Groups[2] + "\nwait 0.1\nshow");
			// The negative lookahead skips ladybugs, since tapping them costs points.
			foreach (Match m in Regex.Matches(s, @"insect (?!LadyBug)\w+ \d+ at (-?\d+),(-?\d+)"))
				p.Do("tap " + m.Groups[1] + " " + m.Groups[2]);
			p.Do("wait 0.2");
		}
		return "";
	}

	[Fact]
	public void AFinishedVideoDoublesTheCoinsOfTheNextGame()
	{
		Player p = HomeTests.Saved("");
		string offer = p.Do(ToInvasion + "\nclick btn_video\nwait 1\nshow");
		Assert.Contains("puDesc: Watch a video to double the coins you pick up in your next game?", offer);
		// Yes on the offer plays the video. Once it finishes, double_coins is set and the 2x icon
		// is shown.
		p.Do("click puLButton\nwait 2");
		Assert.True(Globals.Instance.double_coins);
		Assert.True(Object.FindObjectOfType<LauncherScript>().icn_gold2x.activeSelf);
		Assert.Contains("puDesc: Your coins are already doubled for the next game.", p.Do("click btn_video\nwait 1\nshow"));

		// This closes the popup and starts the game. The first coin picked then counts 2, so the
		// fresh player's total becomes 2.
		p.Do("click puButton\nwait 0.5\nclick btn_launch\nwait 5");
		string picked = PickACoin(p);
		Assert.Contains("coin_value(Clone): + 2", picked);
		Assert.Equal(2, Globals.Instance.coins_count.val);
		// Going back to the menu uses up the doubling.
		p.Do("click btn_pause\nwait 1\nclick btn_pause_menu\nwait 4");
		Assert.False(Globals.Instance.double_coins);
	}

	[Fact]
	public void NoReadyVideoIsSaidAndASkippedVideoDoublesNothing()
	{
		Player p = HomeTests.Saved("");
		string none = p.Do("wait 3\nclick btn_play\nwait 3\nclick btn_freestyle\nwait 3\nclick btn_video\nwait 1\nshow");
		Assert.Contains("puDesc: No video available right now. Try again later.", none);

		// Makes the next video end as skipped. The offer still says Yes afterwards, so it can be
		// tried again.
		Advertisement.nextResult = ShowResult.Skipped;
		p.Do("click puButton\nkey Escape\nwait 3\nclick btn_invasion\nwait 3\nclick btn_video\nwait 1\nclick puLButton\nwait 2");
		Assert.False(Globals.Instance.double_coins);
		Assert.False(Object.FindObjectOfType<LauncherScript>().icn_gold2x.activeSelf);
		Assert.Contains("puLButtonDesc: Yes", p.Do("click btn_video\nwait 1\nshow"));
	}
}
