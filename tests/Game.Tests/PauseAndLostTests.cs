/*
 * Drives the game through a Player's text commands and checks three things: pausing, the end of a
 * game, and going on after watching a video. Launch goes past the first-play tutorial into a
 * chosen mode and level, and Lose waits until LostUI is enabled. Assertions read both the output
 * printed by "show" and live fields on GameScript and Globals.Instance. Globals.Instance is shared
 * state that tests also set directly, for example start_level before btn_launch or a record before
 * a loss. Clicks are separated by waits so each screen's transition ends before the next command.
 */
using System.Linq;
using GlobalEnums;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// Pause, the end of a game (lost screen, retry, menu) and more time (a video to go on).
public class PauseAndLostTests
{
	// the first Play starts the tutorial: left from its pause menu, then the mode's launcher and Play
	static GameScript Launch(Player p, string mode, int level = 0)
	{
		// The first btn_play opens the tutorial, which is left through its pause menu. The second
		// btn_play then reaches the mode selection, so the clicks must stay in this order.
		p.Do("wait 3\nclick btn_play\nwait 4\nclick btn_pause\nwait 1\nclick btn_pause_menu\nwait 4\nclick btn_play\nwait 3\nclick " + mode + "\nwait 3");
		// start_level is set after the mode is picked and before btn_launch reads it. A level of 0
		// or less leaves start_level untouched.
		if (level > 0) Globals.Instance.start_level = level;
		p.Do("click btn_launch\nwait 4");
		// FindObjectOfType gives null when no GameScript is loaded, and the callers then fail on
		// their first use of the result.
		return Object.FindObjectOfType<GameScript>();
	}

	// no taps until the game is lost (the video offer or the lost screen)
	static string Lose(Player p, GameScript gs)
	{
		string o = "";
		// Polls in half-second steps at most 600 times, so up to 300 seconds of game time. All
		// printed output is collected so callers can search it for the offer or lost-screen lines.
		for (int i = 0; i < 600 && !gs.LostUI.enabled; i++) o += p.Do("wait 0.5");
		// Fails the test if the cap is reached without a loss.
		Assert.True(gs.LostUI.enabled);
		return o;
	}

	// taps the flies and ants on the field
	static void Smash(Player p)
	{
		// ToArray fixes the targets before any tap changes an insect's dead flag, which the lazy
		// Where would otherwise read again while the taps run.
		foreach (Insect i in Object.FindObjectsOfType<Insect>().Where(i => !i.dead && (i.type == eInsectType.Fly || i.type == eInsectType.Ant)).ToArray())
		{
			Vector2 s = Device.ScreenPoint(i.gameObject);
			p.Do("tap " + (int)s.x + " " + (int)s.y);
		}
	}

	/// <summary>
	/// Parses the integer after the last space, so "Score: 120" gives 120. A text without a
	/// trailing number throws FormatException.
	/// </summary>
	static int N(Text t) { return int.Parse(t.text.Substring(t.text.LastIndexOf(' ') + 1)); }

	[Fact]
	public void PauseShowsModePlaceAndAchievementsAndTheAppLeavingPausesTheGame()
	{
		Player p = new Player(1);
		GameScript gs = Launch(p, "btn_timeattack");
		string o = p.Do("click btn_pause\nwait 1\nshow");
		Assert.True(gs.PauseUI.enabled && !gs.InGameUI.enabled);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("pMode: Time Attack", o);
		Assert.Contains("pLevel: Kitchen - 1", o);
		Assert.All(gs.achievItem, a => Assert.NotEqual("", a.desc.text));

		p.Do("click btn_pause_index\nwait 1");
		Assert.True(gs.IndexUI.enabled);
		p.Do("click btn_index_back\nwait 1");
		// The enabled raycaster shows that the pause screen takes input again once the index
		// closes.
		Assert.True(!gs.IndexUI.enabled && gs.PauseUI.GetComponent<GraphicRaycaster>().enabled);
		p.Do("key Escape\nwait 2");
		Assert.True(gs.InGameUI.enabled && !gs.PauseUI.enabled);
		Assert.Equal(1, Time.timeScale);

		// The host's "pause" acts as the app leaving. The game answers with its pause screen and a
		// time scale of 0.
		p.Do("pause\nwait 1");
		Assert.True(gs.PauseUI.enabled);
		Assert.Equal(0, Time.timeScale);
		// After "resume" the game stays paused until btn_resume is clicked.
		p.Do("resume\nwait 1\nclick btn_resume\nwait 2");
		Assert.True(gs.InGameUI.enabled && !gs.PauseUI.enabled);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void LostScreenCountsUpSavesAndSendsThenRetryAndTheBackKey()
	{
		Player p = new Player(2);
		GameScript gs = Launch(p, "btn_invasion", 30);
		p.Do("wait 1");
		Smash(p);
		// puRButton turns down the video offer. The lost screen counts up from zero, so right away
		// it shows Score: 0.
		string o = Lose(p, gs) + p.Do("wait 3\nclick puRButton\nwait 1\nshow");
		int score = gs.mode_script.score, kills = gs.mode_script.crushed;
		Assert.True(kills > 0);
		Assert.Contains("ls_ScoreText: Score: 0", o);
		// Four seconds later the count-up has reached the final score and kill count.
		o += p.Do("wait 4\nshow");
		Assert.Contains("ls_ScoreText: Score: " + score, o);
		Assert.Contains("ls_KilledText: Smashed: " + kills, o);
		Assert.Contains("ls_UnlockedText: <color=cyan>Bathroom - 30</color> unlocked! +100 coins", o);
		// The coin total is exactly the unlock's 100, paid once.
		Assert.Equal(100, Globals.Instance.coins_count.val);
		Assert.Equal(score, Globals.Instance.record["Invasion"]);
		Assert.Equal(gs.mode_script.level, Globals.Instance.max_level["Invasion"]);
		Assert.Contains("submitScore android_lb_inv " + score, o);
		Assert.Contains("AppState.updateImmediate", o);

		// the app leaving and coming back leaves the lost screen as it is
		p.Do("pause\nresume\nclick btn_retry\nwait 1");
		Assert.True(gs.InGameUI.enabled && !gs.LostUI.enabled && !gs.PauseUI.enabled);
		Assert.Equal(30, gs.mode_script.level);
		// Retry starts a new game on the same level, 30, with a score back near zero.
		Assert.True(gs.mode_script.score < 20);
		Lose(p, gs);
		// Escape on the lost screen loads the Home scene.
		p.Do("click puRButton\nwait 1\nkey Escape\nwait 4");
		Assert.Equal("Home", Application.loadedLevelName);
	}

	[Fact]
	public void MoreTimeGoesOnFromTheLevelAndScoreAtMostThreeTimes()
	{
		Player p = new Player(3);
		GameScript gs = Launch(p, "btn_invasion", 60);
		// Each of the three rounds offers the video at the loss. Clicking puLButton continues with
		// the same level and score.
		for (int i = 0; i < 3; i++)
		{
			Lose(p, gs);
			int level = gs.mode_script.level, score = gs.mode_script.score;
			Assert.Contains("puDesc: Watch a video to go on", p.Do("wait 0.5\nshow"));
			p.Do("click puLButton\nwait 0.5");
			Assert.True(gs.InGameUI.enabled && !gs.LostUI.enabled);
			Assert.Equal(level, gs.mode_script.level);
			Assert.Equal(score, gs.mode_script.score);
		}
		Lose(p, gs);
		string o = p.Do("wait 0.5\nshow");
		// The fourth loss skips the offer and shows the lost screen straight away.
		Assert.DoesNotContain("puDesc", o);
		Assert.Contains("ls_ScoreText: Score: 0", o);
		Assert.Contains("puDesc: You cannot go on with this game any more.", p.Do("click btn_lost_video\nshow"));
		// a retry is a new game: its loss offers the video again
		p.Do("click puButton\nclick btn_retry");
		Lose(p, gs);
		Assert.Contains("puDesc: Watch a video to go on", p.Do("wait 0.5\nshow"));
	}

	[Fact]
	public void RecordOnlyWhenBetterANewPlacePaysOnceAndMenuGoesHome()
	{
		Player p = new Player(4);
		GameScript gs = Launch(p, "btn_invasion", 60);
		// A record this high can't be beaten, so it must stay unchanged after the loss.
		Globals.Instance.record["Invasion"] = 100000;
		Lose(p, gs);
		string o = p.Do("wait 0.5\nclick puRButton\nwait 3\nshow");
		Assert.Equal(100000, Globals.Instance.record["Invasion"]);
		Assert.Equal(100, Globals.Instance.coins_count.val);
		// The trailing "\n" stops the match from also taking a longer number such as 1000.
		Assert.Contains("ls_CollectedCoins: 100\n", o);
		Assert.Contains("unlocked! +100 coins", o);

		p.Do("click btn_retry");
		Lose(p, gs);
		o = p.Do("wait 1\nclick puRButton\nwait 3\nshow");
		Assert.Equal(100, Globals.Instance.coins_count.val);
		Assert.Contains("ls_CollectedCoins: 100\n", o);
		// A second loss on level 60 shows no unlock line and leaves the coins at 100, so the
		// reward for that place is paid once.
		Assert.DoesNotContain("unlocked", o);
		p.Do("click btn_lost_menu\nwait 4");
		Assert.Equal("Home", Application.loadedLevelName);
	}

	[Fact]
	public void SkippedOrFailedVideoGoesToTheLostScreenWhoseVideoButtonGoesOn()
	{
		Player p = new Player(5);
		GameScript gs = Launch(p, "btn_invasion", 60);
		// Advertisement.nextResult is what the next video shown reports. Both Skipped and Failed
		// should lead to the lost screen.
		foreach (ShowResult r in new[] { ShowResult.Skipped, ShowResult.Failed })
		{
			Advertisement.nextResult = r;
			Lose(p, gs);
			string o = p.Do("wait 0.5\nclick puLButton\nwait 1\nshow");
			Assert.Contains("/End/", o);
			Assert.Contains("ls_ScoreText: Score: 0", o);
			Assert.True(gs.LostUI.enabled && !gs.InGameUI.enabled);
			// Retry gives a new game for the next round.
			p.Do("click btn_retry\nwait 1");
		}
		Advertisement.nextResult = ShowResult.Finished;
		Lose(p, gs);
		int level = gs.mode_script.level, score = gs.mode_script.score;
		// With Finished, this sequence turns down the offer, opens the video from the lost
		// screen's button and confirms it with puLButton. The game then goes on.
		p.Do("wait 0.5\nclick puRButton\nwait 1\nclick btn_lost_video\nclick puLButton\nwait 0.5");
		Assert.True(gs.InGameUI.enabled && !gs.LostUI.enabled);
		Assert.Equal(level, gs.mode_script.level);
		Assert.Equal(score, gs.mode_script.score);
	}

	[Fact]
	public void MixCountsScoreAndKillsOnceThroughOfferContinueAndRetry()
	{
		Player p = new Player(8);
		GameScript gs = Launch(p, "btn_mix", 60);
		// the level played is one behind mix_level: a pause saves it
		p.Do("click btn_pause\nwait 1\nclick btn_resume\nwait 2");
		Assert.Equal(60, Globals.Instance.max_level["Mix"]);
		// kills in a Time Attack level, which then runs out of time
		for (int i = 0; i < 400 && (gs.lastMode != eGameMode.TimeAttack || gs.NextUI.enabled); i++) p.Do("wait 0.5");
		p.Do("wait 1");
		Smash(p);
		Lose(p, gs);
		// The in-game text holds the Mix total, which is what the record and the lost screen show.
		// mode_script.score is only the current level's score.
		int score = N(gs.ig_ScoreText), kills = gs.mode_script.crushed;
		Assert.True(kills > 0 && gs.mode_script.score > 0);
		p.Do("wait 0.5\nclick puRButton\nwait 5");
		Assert.Equal(score, Globals.Instance.record["Mix"]);
		// The saved max level is mix_level minus one, matching the level actually played.
		Assert.Equal(gs.mix_level - 1, Globals.Instance.max_level["Mix"]);
		Assert.Equal("Score: " + score, gs.ls_ScoreText.text);
		Assert.Equal("Smashed: " + kills, gs.ls_KilledText.text);

		p.Do("click btn_retry");
		Lose(p, gs);
		score = N(gs.ig_ScoreText);
		p.Do("wait 0.5\nclick puLButton\nwait 2");
		// After a continue, the shown total is the total at the loss plus the level's score. For
		// example, 150 plus a level score of 30 shows 180.
		Assert.Equal(score + gs.mode_script.score, N(gs.ig_ScoreText));
		Lose(p, gs);
		p.Do("wait 0.5\nclick puRButton\nwait 5");
		// The kill count starts from zero again after the retry, so the earlier game's kills are
		// not counted twice.
		Assert.Equal("Smashed: 0", gs.ls_KilledText.text);

		p.Do("click btn_retry");
		// Retry sets mix_level back to the launch level, 60.
		Assert.Equal(60, gs.mix_level);
		p.Do("wait 2");
		// A new game's total equals its level score, with nothing carried over.
		Assert.Equal(N(gs.ig_ScoreText), gs.mode_script.score);
	}
}
