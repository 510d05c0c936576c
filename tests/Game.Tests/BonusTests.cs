/*
 * Checks the bonuses that are dragged from the in-game bar onto the field: their price, their
 * reach, their timing and what each does to nearby insects. Game starts a chosen mode on a player
 * given a known number of coins; Field then empties the field, stops new spawns and lays still
 * insects at screen points, so that distances from a drop point are known. Effects are read back
 * from insects' dead flags, speeds, aiming and body material, from the mode's score and from the
 * coins left.
 */
using System.Linq;
using System.Reflection;
using GlobalEnums;
using UnityEngine;
using Xunit;

public class BonusTests
{
	/// <summary>A game of the mode on a player holding the coins.</summary>
	static Player Game(string mode, int coins)
	{
		Player p = new Player(1);
		p.Do("wait 3");
		Globals.Instance.firstPlay.val = false;
		Globals.Instance.coins_count.val = coins;
		// Coins are set before the game is launched, so the in-game count starts from them.
		p.Do("click btn_play\nwait 3\nclick " + mode + "\nwait 3\nclick btn_launch\nwait 5");
		return p;
	}

	static GameMode Mode { get { return GameObject.Find("GameRoot").GetComponent<GameScript>().mode_script; } }

	/// <summary>Clears the field, stops the spawning and lays still insects at screen points.</summary>
	static Insect[] Field(params (eInsectType t, float x, float y)[] bugs)
	{
		foreach (Insect i in Object.FindObjectsOfType<Insect>()) i.DestroyThis();
		// nextSpawn is private, so reflection sets it to float.MaxValue to keep new insects from
		// appearing.
		typeof(GameMode).GetField("nextSpawn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Mode, float.MaxValue);
		return bugs.Select(b =>
		{
			Insect i = GameMode.sp_insects.Allocate();
			// Screen point (450, 700) maps to local (0, 0), the middle of the 900 by 1400 screen.
			i.transform.localPosition = new Vector3(b.x - 450, b.y - 700, 0);
			// The 6 given here is the vertical speed that the slow-time fact reads back.
			i.EnableProperScript(i.gameObject, b.t, 6, 6, eBehavior.CurvingBezier);
			i.moving = false;
			return i;
		}).ToArray();
	}

	/// <summary>
	/// The body's material name shows the effect on an insect: Freeze, Honey, or Sprites-Default
	/// when none.
	/// </summary>
	static string Look(Insect i) { return i.bug_body.GetComponent<SpriteRenderer>().material.name; }

	[Fact]
	public void ABonusDraggedOntoTheFieldCostsItsPriceAndDroppedBackIsRefunded()
	{
		Player p = Game("btn_invasion", 120);
		// A fly in the middle band of the screen, clear of the top and the bottom bars.
		Insect fly = Object.FindObjectsOfType<Insect>().First(i => Device.ScreenPoint(i.gameObject).y is > 300 and < 1100);
		Vector2 at = Device.ScreenPoint(fly.gameObject);
		string log = p.Do("drag btn_spray " + at.x + " " + at.y + "\nwait 0.1\nshow");
		Assert.True(fly.dead);
		// 120 less the spray's price of 100 leaves 20.
		Assert.Contains("ig_Coins: 20", log);
		Assert.Equal(new Color(1f, 0.6f, 0.6039216f), GameObject.Find("btn_spray").GetComponent<BonusButton>().txt_count.color);

		// Neither second drag leaves a bonus behind nor changes the 20 coins.
		log += p.Do("drag btn_spray 450 700\ndrag btn_honeypot 160 90\nwait 0.1\nshow");
		Assert.DoesNotContain(Object.FindObjectsOfType<Bonus>(), b => b.type != eBonusType.Coins);
		Assert.Equal(20, Globals.Instance.coins_count.val);
		Assert.DoesNotContain("Exception", log);
	}

	[Fact]
	public void SprayKillsThePestsAroundTheDropAndScoresAllButCaterpillars()
	{
		Player p = Game("btn_timeattack", 200);
		Insect[] b = Field((eInsectType.Fly, 550, 700), (eInsectType.Fly, 450, 920), (eInsectType.LadyBug, 400, 700),
			(eInsectType.Cockroach, 450, 600), (eInsectType.Caterpillar, 350, 700));
		int score = Mode.score;
		p.Do("drag btn_spray 450 700\nwait 0.1");
		// Only the fly 100 px away dies; the fly 220 px away is out of reach, and the ladybug and
		// the cockroach live.
		Assert.Equal(new[] { true, false, false, false }, b.Take(4).Select(i => i.dead));
		Assert.Equal(eInsectType.Cocoon, b[4].type);
		// The one dead fly scores 10, and the caterpillar, turned into a cocoon, adds nothing.
		Assert.Equal(score + 10, Mode.score);
		Assert.Equal(100, Globals.Instance.coins_count.val);
		Assert.DoesNotContain(Object.FindObjectsOfType<Bonus>(), x => x.type == eBonusType.ExterminatorSpray);
	}

	[Fact]
	public void LandmineTicksThreeSecondsThenBlowsUpAllButLadybugsAround()
	{
		Player p = Game("btn_timeattack", 50);
		Insect[] b = Field((eInsectType.Fly, 550, 700), (eInsectType.Fly, 450, 920), (eInsectType.LadyBug, 400, 700),
			(eInsectType.Cockroach, 450, 600));
		int score = Mode.score;
		// 1.5 s after the drop the tick shows 2.
		Assert.Contains("bomb_tick(Clone): 2", p.Do("drag btn_landmine 450 700\nwait 1.5\nshow"));
		p.Do("wait 1.4");
		Assert.DoesNotContain(b, i => i.dead);
		p.Do("wait 0.2");
		// Between 2.9 s and 3.1 s the near fly and the cockroach die for 20 points; the ladybug
		// and the fly 220 px away live.
		Assert.Equal(new[] { true, false, false, true }, b.Select(i => i.dead));
		Assert.Equal(score + 20, Mode.score);
		Assert.Equal(0, Globals.Instance.coins_count.val);
	}

	[Fact]
	public void SlowTimeSlowsThePestsAroundForFiveSeconds()
	{
		Player p = Game("btn_timeattack", 50);
		Insect[] b = Field((eInsectType.Fly, 550, 700), (eInsectType.Fly, 450, 960), (eInsectType.Cockroach, 450, 600));
		p.Do("drag btn_slowtime 450 700\nwait 4.8");
		// At 4.8 s the fly and the cockroach within reach move at 1, while the fly 260 px away
		// keeps 6.
		Assert.Equal(new[] { 1f, 6f, 1f }, b.Select(i => i.verticalSpeed));
		Assert.Equal("Freeze", Look(b[0]));
		Bonus bonus = Object.FindObjectsOfType<Bonus>().Single(x => x.type == eBonusType.SlowTime);
		Assert.False(bonus.transform.Find("body").GetComponent<SpriteRenderer>().enabled);
		Assert.False(bonus.aera.gameObject.activeSelf);
		p.Do("wait 0.3");
		// By 5.1 s every speed is back to 6 and the bonus is gone.
		Assert.Equal(new[] { 6f, 6f, 6f }, b.Select(i => i.verticalSpeed));
		Assert.Equal("Sprites-Default", Look(b[0]));
		Assert.False(bonus.gameObject.activeSelf);
		Assert.Equal(0, Globals.Instance.coins_count.val);
	}

	[Fact]
	public void HoneyPotHoldsThePestsAroundForFiveSecondsThenLetsThemGo()
	{
		Player p = Game("btn_timeattack", 30);
		Insect[] b = Field((eInsectType.Fly, 550, 700), (eInsectType.Fly, 450, 950), (eInsectType.LadyBug, 400, 700));
		b[0].moving = true;
		p.Do("drag btn_honeypot 450 700\nwait 4.8");
		// Only the moving fly within reach is aimed at the pot; the fly 250 px away and the
		// ladybug are not.
		Assert.Equal(new[] { true, false, false }, b.Select(i => i.behavior_script.aiming_on));
		Assert.Equal("Honey", Look(b[0]));
		Assert.True(Vector2.Distance(Device.ScreenPoint(b[0].gameObject), new Vector2(450, 700)) < 10);
		p.Do("wait 0.3");
		Assert.False(b[0].behavior_script.aiming_on);
		Assert.Equal("Sprites-Default", Look(b[0]));
		Assert.DoesNotContain(Object.FindObjectsOfType<Bonus>(), x => x.type == eBonusType.HoneyPot);
		// 30 less the honey pot's price of 20.
		Assert.Equal(10, Globals.Instance.coins_count.val);
	}
}
