/*
 * Tests the Home scene end to end by driving a Player with scripted commands (click, key, wait,
 * show) and checking the printed page text, the shared Globals.Instance values and the prefs.json
 * file in the player's data folder. Saved builds a player from a prefs string, and the other test
 * classes reuse it. Relaunches are done by making a new Player on the same data folder, so saved
 * values carry across them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The home page, settings and ask-for-rate, played through the Home scene.</summary>
public class HomeTests
{
	/// <summary>A player whose data folder holds these saved preferences ('key':value, ' for ").</summary>
	public static Player Saved(string prefs, int seed = 1)
	{
		// Each call gets its own random temp folder, so tests never share a prefs file.
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		// For example "'coins_count':77" becomes {"firstPlay":0,"coins_count":77}, and "" becomes
		// {"firstPlay":0}. Every saved player has firstPlay at 0, unlike the fresh Player in the
		// first-play test, which starts the tutorial.
		File.WriteAllText(Path.Combine(dir, "prefs.json"), ("{'firstPlay':0" + (prefs == "" ? "" : "," + prefs) + "}").Replace('\'', '"'));
		return new Player(seed, dir);
	}

	[Fact]
	public void HomeShowsTheCoinsAndItsButtonsGoAPageAtATime()
	{
		Player p = Saved("'coins_count':77");
		Assert.Contains("coins_count: 77", p.Do("wait 3\nshow"));
		// The modes page replaces Home, so the coin counter must be gone from the output.
		string modes = p.Do("click btn_play\nwait 3\nshow");
		Assert.Contains("txt_freestyle: Free Style", modes);
		Assert.DoesNotContain("coins_count", modes);
		Assert.Contains("mode_name: Mix", p.Do("click btn_mix\nwait 3\nshow"));
		// Escape from a launcher goes back one page, to the mode list, not to Home.
		string back = p.Do("key Escape\nwait 3\nshow");
		Assert.Contains("txt_pizza: Defend the Pizza", back);
		Assert.DoesNotContain("mode_name", back);
		Assert.Contains("coins_count: 77", p.Do("click back_modes\nwait 3\nshow"));
		// Escape on Home opens the quit question; No returns to Home and Yes sets Device.Quit.
		Assert.Contains("txt_quit_yes: Yes", p.Do("key Escape\nwait 3\nshow"));
		Assert.Contains("coins_count: 77", p.Do("click quit_no\nwait 3\nshow"));
		p.Do("key Escape\nwait 3\nclick quit_yes\nwait 1");
		Assert.True(p.Device.Quit);
	}

	[Fact]
	public void TheFirstPlayFillsThePreferenceMapsAndStartsTheTutorial()
	{
		// A Player with no saved folder is a first play.
		Player p = new Player();
		p.Do("wait 3");
		Assert.True(Globals.Instance.dictionnaryInits.val);
		Assert.True(Globals.Instance.unlockedInsect["FlyBLACK"]);
		Assert.True(Globals.Instance.unlockedInsect["FlyBLUE"]);
		Assert.False(Globals.Instance.unlockedInsect["FlyRED"]);
		Assert.True(Globals.Instance.newInsect["GoldBeatle"]);
		// Checking the last achievement's progress key shows the fill reached the end of the
		// achievement list.
		Assert.True(PlayerPrefs.HasKey("killPerInsect[Fly]") && PlayerPrefs.HasKey("achiev_progress[" + AchievementsFactory.I.igAchievements[AchievementsFactory.I.igAchievements.Count - 1].ID + "]"));
		// On a first play, Play goes straight to the Game scene in Tutorial mode instead of the
		// modes page, and firstPlay is cleared.
		Assert.Contains("== Game", p.Do("click btn_play\nwait 4\nshow"));
		Assert.Equal(GlobalEnums.eGameMode.Tutorial, Globals.Instance.mode);
		Assert.False(Globals.Instance.firstPlay.val);
	}

	[Fact]
	public void RecordLabelNamesThePlaceOfEveryTenLevelsAndWrapsAfterFive()
	{
		// Each ten levels is one place, cycling Kitchen, Garden, Terrace, Bathroom, Picnic. The
		// suffix is the tens and is omitted for 0. So 9 gives Kitchen, 25 gives Terrace - 20, 41
		// gives Picnic - 40, and 60 (6 mod 5 = 1) gives Garden - 60. The trailing newline in each
		// check proves nothing follows the label.
		Player p = Saved("'max_level[TimeAttack]':'9','max_level[Invasion]':'25','max_level[DefendThePizza]':'41','max_level[Mix]':'60'");
		string home = p.Do("wait 3\nshow");
		Assert.Contains("recordSurvival: Kitchen\n", home);
		Assert.Contains("recordInvasion: Terrace - 20\n", home);
		Assert.Contains("recordPizza: Picnic - 40\n", home);
		Assert.Contains("recordMix: Garden - 60\n", home);
	}

	[Fact]
	public void SettingsSaveMusicSoundAndBloodColourAndReplayTheTutorial()
	{
		Player p = Saved("");
		p.Do("wait 3\nclick btn_settings\nwait 3");
		Assert.Contains("[audio] stop menu_music", p.Do("click toggle_music\nwait 0.5"));
		Assert.False(Globals.Instance.playMusic.val);
		p.Do("click toggle_sound\nwait 0.5");
		Assert.False(Globals.Instance.playSound.val);
		// Sound was turned off just before, so switching music back on loops the menu music
		// without the click sound.
		string on = p.Do("click toggle_music\nwait 0.5");
		Assert.Contains("[audio] loop menu_music", on);
		Assert.DoesNotContain("menu_clic", on);

		p.Do("click btn_blood\nwait 0.5\nclick red\nwait 0.5");
		Color red = new Color(1, 0.39607844f, 0.39607844f);
		Assert.Equal(GlobalEnums.eBloodColor.Red, Globals.Instance.ppBlood_color.val);
		Assert.Equal(red, Object.FindObjectOfType<SettingsScript>().selected_blood.color);
		Assert.Equal(red, Globals.Instance.blood_color);
		Assert.False(Object.FindObjectOfType<SettingsScript>().uiSelectColor.activeSelf);
		// The file is written at once: sound off as 0, and the Red choice stored as 2.
		string prefs = File.ReadAllText(Path.Combine(p.Data, "prefs.json"));
		Assert.Contains("\"playSound\":0", prefs);
		Assert.Contains("\"ppBlood_color\":2", prefs);

		Assert.Contains("== Game", p.Do("click btn_tutorial\nwait 4\nshow"));
		Assert.Equal(GlobalEnums.eGameMode.Tutorial, Globals.Instance.mode);
	}

	[Fact]
	public void SavedMusicOffStaysOffAndTheToggleSetToItDoesNothing()
	{
		Player p = Saved("'playMusic':0");
		// the page's Start sets the music toggle to off: no change, no sound
		string log = p.Do("wait 3\nclick btn_settings\nwait 3");
		Assert.DoesNotContain("menu_music", log);
		Assert.DoesNotContain("menu_clic", log);
		SettingsScript s = Object.FindObjectOfType<SettingsScript>();
		// The toggles reflect the saved prefs, and sound stays on because the file does not set
		// it.
		Assert.False(s.toggle_music.isOn);
		Assert.True(s.toggle_sound.isOn);
		Assert.False(Globals.Instance.playMusic.val);
	}

	[Fact]
	public void TheChosenBloodColourIsGlobalsColourAndStainsTheKilledInsects()
	{
		Player p = Saved("'ppBlood_color':1");
		string game = p.Do("wait 3\nclick btn_play\nwait 3\nclick btn_invasion\nwait 3\nclick btn_launch\nwait 5\nshow");
		Color purple = new Color(0.72156864f, 0.6f, 1);
		Assert.Equal(purple, Globals.Instance.blood_color);
		// Takes the first fly's screen position from the printed game state and taps it there.
		System.Text.RegularExpressions.Match fly = System.Text.RegularExpressions.Regex.Match(game, @"insect Fly \d+ at (\d+),(\d+)");
		p.Do("tap " + fly.Groups[1] + " " + fly.Groups[2] + "\nwait 0.1");
		// Single also checks that exactly one stain is active after the kill.
		GameObject stain = Engine.AllObjects().Single(o => o.name == "stain" && o.activeInHierarchy);
		Assert.Equal(new Color(purple.r, purple.g, purple.b, 0.6666667f), stain.GetComponent<SpriteRenderer>().color);

		// A second saved player overwrites the shared Globals colour from its own prefs.
		Saved("'ppBlood_color':3").Do("wait 0.1");
		Assert.Equal(new Color(1, 0.63529414f, 0.39607844f), Globals.Instance.blood_color);
	}

	const string AskText = "AskText: Do you enjoy Insect Game? Please rate it!";

	[Fact]
	public void AfterFourLaunchesTheRatingPopupShowsAndYesOpensTheStore()
	{
		// A launch count of 4 means the next launcher page shows the popup. Showing it resets the
		// count to 0.
		Player p = Saved("'lastShowLaunch':4");
		Assert.Contains(AskText, p.Do("wait 3\nclick btn_play\nwait 3\nclick btn_pizza\nwait 3\nshow"));
		Assert.Equal(0, Globals.Instance.lastShowLaunch.val);
		Assert.Contains("[plugin] Core.showGooglePlayGamePage", p.Do("click btn_rate_yes\nwait 1"));
		// Pausing and resuming must not bring the popup back once it has been answered.
		Assert.DoesNotContain(AskText, p.Do("pause\nresume\nwait 0.1\nshow"));
		Assert.False(Globals.Instance.showAskForRate.val);
	}

	[Fact]
	public void TheLaunchCountGoesUpOnceALaunchAndNeverAgainStopsTheAsking()
	{
		Player p = Saved("'lastShowLaunch':3");
		// Going from 3, the first launcher page raises the count to 4. Leaving and opening another
		// launcher in the same launch does not raise it again, and 4 is not yet enough to ask.
		string first = p.Do("wait 3\nclick btn_play\nwait 3\nclick btn_invasion\nwait 3\nkey Escape\nwait 3\nclick btn_timeattack\nwait 3\nshow");
		Assert.DoesNotContain("AskText", first);
		Assert.Equal(4, Globals.Instance.lastShowLaunch.val);

		// A new Player on the same folder is a relaunch, and this time the popup shows.
		p = new Player(1, p.Data);
		Assert.Contains(AskText, p.Do("wait 3\nclick btn_play\nwait 3\nclick btn_invasion\nwait 3\nshow"));
		Assert.DoesNotContain(AskText, p.Do("click btn_rate_close\nwait 0.1\nshow"));
		// Close only hides the popup; asking stays on.
		Assert.True(Globals.Instance.showAskForRate.val);
		// Puts the count back at 4 so that the next relaunch asks again.
		Globals.Instance.lastShowLaunch.val = 4;

		p = new Player(1, p.Data);
		p.Do("wait 3\nclick btn_play\nwait 3\nclick btn_invasion\nwait 3\nclick btn_rate_never\nwait 0.1");
		Assert.False(Globals.Instance.showAskForRate.val);
		Globals.Instance.lastShowLaunch.val = 4;

		p = new Player(1, p.Data);
		// After Never, no popup shows and the count is no longer raised.
		Assert.DoesNotContain("AskText", p.Do("wait 3\nclick btn_play\nwait 3\nclick btn_invasion\nwait 3\nshow"));
		Assert.Equal(4, Globals.Instance.lastShowLaunch.val);
	}
}
