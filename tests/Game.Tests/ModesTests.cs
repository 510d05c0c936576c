using System;
using System.Linq;
using GlobalEnums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The five modes, their insects and coins, played in the Game scene the host builds.
public class ModesTests
{
	// Home first (its first start fills the preference maps), then the game through Loading, as the launcher's Play does.
	static Player Game(eGameMode mode, int level, int seed)
	{
		Player p = new Player(seed);
		p.Do("wait 3");
		Globals.Instance.mode = mode;
		Globals.Instance.start_level = level;
		Globals.Instance.currentLoadingScene = "Game";
		Application.LoadLevel("Loading");
		p.Do("wait 3");
		return p;
	}

	static GameScript Gs { get { return Object.FindObjectOfType<GameScript>(); } }
	static T Mode<T>() where T : GameMode { return Gs.GetComponent<T>(); }
	static Insect[] Alive() { return Object.FindObjectsOfType<Insect>().Where(i => i.enabled && !i.dead).ToArray(); }
	static Vector2 At(Component c) { return Device.ScreenPoint(c.gameObject); }
	static bool OnField(Component c) { Vector2 s = At(c); return s.x > 40 && s.x < 860 && s.y > 200 && s.y < 1250; }
	static Insect Find(eInsectType t) { return Alive().FirstOrDefault(i => i.type == t && !i.shadow && OnField(i)); }
	static int Coins() { return Object.FindObjectsOfType<Bonus>().Count(b => b.enabled && b.type == eBonusType.Coins); }
	static string Tap(Player p, Component c) { Vector2 s = At(c); return p.Do("tap " + s.x + " " + s.y); }

	// runs frames until f gives something, at most max seconds
	static T Until<T>(Player p, Func<T> f, float max) where T : class
	{
		for (float t = 0; t < max; t += 0.1f) { T r = f(); if (r != null) return r; p.Do("wait 0.1"); }
		return f();
	}
	static bool Until(Player p, Func<bool> f, float max) { return Until(p, () => f() ? "" : null, max) != null; }

	// a tap where no insect, coin or button is
	static string Miss(Player p)
	{
		for (int y = 400; y <= 1100; y += 50)
			for (int x = 100; x <= 800; x += 50)
				if (Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0)), Vector2.zero).Length == 0)
					return p.Do("tap " + x + " " + y);
		throw new Exception("no empty spot");
	}

	// taps every insect on the field but ladybugs and those spared
	static string TapAll(Player p, Func<Insect, bool> spare = null)
	{
		string o = "";
		foreach (Insect i in Alive().Where(i => i.type != eInsectType.LadyBug && (spare == null || !spare(i)) && OnField(i)))
			if (!i.dead && i.enabled) o += Tap(p, i);
		return o;
	}

	// ---- Invasion ----
	[Fact]
	public void InvasionFillsTheGaugeScoresTenASecondLevelsUpEveryTenSecondsAndIsLostAt30()
	{
		Player p = Game(eGameMode.Invasion, 9, 1);
		Invasion inv = Mode<Invasion>();
		string s = p.Do("wait 3\nshow");
		Assert.Contains("gauge_label: " + Alive().Length.ToString("00") + "/30", s);
		int score = inv.score;
		p.Do("wait 2");
		Assert.Equal(score + 20, inv.score);

		Insect fly = Until(p, () => Find(eInsectType.Fly), 5);
		Tap(p, fly);
		Assert.True(fly.dead);
		// the gauge counts the insects alive: the kill took one off
		Assert.Contains("gauge_label: " + Alive().Length.ToString("00") + "/30", p.Do("show"));

		Assert.Equal(9, inv.level);
		p.Do("wait 3.5");
		Assert.Equal(10, inv.level);
		Assert.True(Until(p, () => p.Do("show").Contains("notif: Level 10\nGarden"), 4));
		Assert.Equal("bg_garden", Gs.background.sprite.name);

		Assert.True(Until(p, () => Gs.LostUI.enabled, 40));
		Assert.Equal("30/30", inv.scoreLabel.text);
	}

	// ---- Time Attack ----
	[Fact]
	public void TimeAttackDrainsTheTimeKillsAddMissesTakeAndALevelEndsWhenItsInsectsAreDone()
	{
		Player p = Game(eGameMode.TimeAttack, 1, 2);
		TimeAttack ta = Mode<TimeAttack>();
		p.Do("wait 3");
		Assert.InRange(ta.currentTime, 24f, 28f);
		Assert.Equal(ta.currentTime / 30f, ta.timeBar.transform.localScale.x, 3);

		float t = ta.currentTime;
		Miss(p);
		Assert.Equal(t - 1f - 2 / 60f, ta.currentTime, 2);
		t = ta.currentTime;
		Tap(p, Until(p, () => Find(eInsectType.Fly), 5));
		Assert.True(ta.currentTime > t + 0.9f);

		// all of level 1's insects (9) smashed: "Level 2" between the levels
		Assert.Equal(9, ta.lp_insect);
		Assert.True(Until(p, () => { TapAll(p); return Gs.NextUI.enabled; }, 30));
		Assert.Contains("nl_level: Level 2", p.Do("show"));
		Assert.Equal(2, ta.level);

		Assert.True(Until(p, () => Gs.LostUI.enabled, 35));
		Assert.True(ta.currentTime <= 0);
	}

	// ---- Defend the Pizza ----
	[Fact]
	public void DefendThePizzaInsectsEatItAndLeaveEachBiteShrinksItLevelsEndWhenAllAreDone()
	{
		Player p = Game(eGameMode.DefendThePizza, 1, 3);
		DefendThePizza dtp = Mode<DefendThePizza>();
		Assert.True(dtp.pizza.enabled);
		// the lowest insect is left to eat, the others are smashed on their way down
		Insect eater = Alive().OrderBy(i => At(i).y).First();
		// it stops at the pizza (screen y 100, within the last step of its curve) for a second, then walks off to the bottom
		Assert.True(Until(p, () => { TapAll(p, i => i == eater); return !eater.moving && Mathf.Abs(At(eater).y - 100) < 25; }, 15));
		p.Do("wait 0.5");
		Assert.False(eater.moving);
		Assert.Equal(10f, dtp.currentLife);
		p.Do("wait 0.6");
		Assert.True(eater.moving);
		Assert.True(Until(p, () => eater.Deleted, 5));
		Assert.Equal(9f, dtp.currentLife);
		Assert.Equal(0.9f, dtp.pizza.transform.localScale.x, 3);
		Assert.Equal(0.9f, dtp.pizzaLifeBar.transform.localScale.x, 3);

		// the level ends once all its insects are done; the next takes the eater's object again, and it stops again
		Assert.True(Until(p, () => { TapAll(p); return Gs.NextUI.enabled; }, 20));
		Assert.Contains("nl_level: Level 2", p.Do("show"));
		Assert.True(Until(p, () => { TapAll(p, i => i == eater); return eater.enabled && !eater.moving && Mathf.Abs(At(eater).y - 100) < 25; }, 20));

		Assert.True(Until(p, () => Gs.LostUI.enabled, 40));
		Assert.True(dtp.currentLife <= 0);
		// once lost, the insects at the pizza stay there: no more bites, no more score
		(float, int) end = (dtp.currentLife, dtp.score);
		p.Do("wait 5");
		Assert.Equal(end, (dtp.currentLife, dtp.score));
	}

	// a level ends once only shadows are left: each is sent off the screen, even one stopped at the pizza or at a honey pot
	[Fact]
	public void ShadowsStoppedWhenAPizzaLevelEndsLeaveTheScreen()
	{
		Player p = Game(eGameMode.DefendThePizza, 1, 3);
		DefendThePizza dtp = Mode<DefendThePizza>();
		Globals.Instance.coins_count.val = 20;
		// the level's last insect is done while a shadow eats (at the pizza), then while one is held (at the honey pot)
		foreach (bool pot in new[] { false, true })
		{
			Assert.True(Until(p, () => !Gs.NextUI.enabled, 5));
			dtp.insectCount = dtp.lp_insect;
			TapAll(p);
			Miss(p);
			Miss(p);
			Insect shadow = Alive().First(i => i.shadow);
			if (pot) p.Do("drag btn_honeypot " + At(shadow).x + " " + At(shadow).y);
			Assert.True(Until(p, () => { TapAll(p, i => i.shadow); return !shadow.moving && Alive().All(i => i.shadow); }, 15));
			Assert.Equal(pot, shadow.behavior_script.aiming_on);
			dtp.count = dtp.lp_insect;
			p.Do("wait 1.2");
			Assert.True(Gs.NextUI.enabled);
			// it heads off the screen, and doesn't go on down from the pizza
			Assert.True(shadow.moving && !shadow.Deleted);
			Assert.True(Until(p, () => shadow.Deleted, 6));
		}
		Assert.Equal(10f, dtp.currentLife);
	}

	// ---- Free Style ----
	[Fact]
	public void FreeStyleKeepsSpawningWithNoGaugeNoCoinsAndNoEndTillBackToMenu()
	{
		Player p = Game(eGameMode.FreeStyle, 1, 5);
		string s = p.Do("wait 2\nshow");
		Assert.DoesNotContain("gauge_label", s);
		Tap(p, Until(p, () => Find(eInsectType.Fly), 5));
		Assert.Equal(10, Gs.mode_script.score);
		p.Do("wait 60");
		Assert.False(Gs.LostUI.enabled);
		Assert.InRange(Alive().Length, 10, 30);
		Assert.Equal(0, Coins());
		TapAll(p);
		Assert.Equal(0, Coins());
		Assert.Contains("== Home", p.Do("click btn_pause\nwait 1\nclick btn_pause_menu\nwait 4\nshow"));
	}

	// ---- Mix ----
	[Fact]
	public void MixPlaysInvasionTimeAttackAndPizzaLevelsInTurnsWithOneScore()
	{
		Player p = Game(eGameMode.Mix, 1, 6);
		var modes = new System.Collections.Generic.HashSet<eGameMode>();
		int last = 0;
		for (int k = 0; k < 300 && modes.Count < 3; k++)
		{
			TapAll(p);
			p.Do("wait 0.2");
			int shown = int.Parse(Gs.ig_ScoreText.text.Split(' ').Last());
			Assert.True(shown >= last - 20, "the score goes on across the modes");
			last = shown;
			if (!Gs.NextUI.enabled) modes.Add(Gs.lastMode);
		}
		Assert.Equal(3, modes.Count);
		// one mode at a time takes the taps: a miss sounds once
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Miss(p), "play miss"));
		Assert.True(Gs.mix_level > 3);
		Assert.True(last > 100);
		Assert.True(Until(p, () => Gs.LostUI.enabled, 60));
	}

	// ---- the insects' rules ----
	[Fact]
	public void BeetlesTakeTwoTapsGoldBeetlesThreeAndDropTenCoins()
	{
		Player p = Game(eGameMode.Invasion, 30, 4);
		Insect beetle = Until(p, () => Find(eInsectType.Beatle), 10);
		Tap(p, beetle);
		Assert.False(beetle.dead);
		Tap(p, beetle);
		Assert.True(beetle.dead);

		Insect gold = Until(p, () => { TapAll(p, i => i.type == eInsectType.GoldBeatle); return Find(eInsectType.GoldBeatle); }, 95);
		Tap(p, gold);
		Tap(p, gold);
		Assert.False(gold.dead);
		int coins = Coins();
		Tap(p, gold);
		Assert.True(gold.dead);
		Assert.Equal(coins + 10, Coins());
	}

	[Fact]
	public void QuickMissesRaiseShadowFliesAndBeetles()
	{
		// Invasion: each shadow adds to the gauge
		Player p = Game(eGameMode.Invasion, 1, 8);
		for (int k = 0; k < 8; k++) { Miss(p); p.Do("wait 0.1"); }
		Insect[] shadows = Alive().Where(i => i.shadow).ToArray();
		Assert.Contains(shadows, i => i.type == eInsectType.Fly);
		Assert.Contains(shadows, i => i.type == eInsectType.Beatle && i.hitRequired == 10);
		Assert.Contains("gauge_label: " + Alive().Length.ToString("00") + "/30", p.Do("show"));
		// a slow miss raises none
		int n = Alive().Count(i => i.shadow);
		p.Do("wait 1.2");
		Miss(p);
		Assert.Equal(n, Alive().Count(i => i.shadow));

		// Defend the Pizza: a shadow beetle may come before the ninth miss
		p = Game(eGameMode.DefendThePizza, 1, 8);
		for (int k = 0; k < 8; k++) { Miss(p); p.Do("wait 0.1"); }
		Assert.Contains(Alive(), i => i.shadow && i.type == eInsectType.Beatle);
	}

	[Fact]
	public void SpidersAndCockroachesLayEggsThatHatchAndWalk()
	{
		foreach (eGameMode mode in new[] { eGameMode.Invasion, eGameMode.DefendThePizza })
		{
			Player p = Game(mode, 40, 9);
			Insect layer = Until(p, () => Find(eInsectType.BigSpider) ?? Find(eInsectType.Cockroach), 20);
			bool spider = layer.type == eInsectType.BigSpider;
			Tap(p, layer);
			Insect[] eggs = Alive().Where(i => i.type == eInsectType.Egg).ToArray();
			Assert.Equal(spider ? 3 : 2, eggs.Length);
			Vector2[] at = eggs.Select(At).ToArray();
			p.Do("wait 1");
			Assert.All(eggs, e => Assert.False(e.moving));
			p.Do("wait 2.5");
			// hatched: a small spider (its type stays Egg) or a cockroach, walking away
			Assert.All(eggs, e => Assert.True(e.moving && !e.GetComponent<LayingEgg>().enabled));
			Assert.All(eggs, e => Assert.Equal(spider ? eInsectType.Egg : eInsectType.Cockroach, e.type));
			p.Do("wait 0.5");
			for (int i = 0; i < eggs.Length; i++) Assert.NotEqual(at[i], At(eggs[i]));
			Assert.Equal(mode == eGameMode.DefendThePizza ? eBehavior.TopToBot : eBehavior.Wandering, eggs[0].behavior);
			// the pooled objects go on in other insects' lives
			string o = "";
			for (int k = 0; k < 20; k++) o += TapAll(p) + p.Do("wait 0.5");
			Assert.DoesNotContain("Exception", o);
		}
	}

	[Fact]
	public void ATappedCaterpillarBecomesACocoonThenAMoth()
	{
		Player p = Game(eGameMode.FreeStyle, 1, 10);
		Insect c = Until(p, () => Find(eInsectType.Caterpillar), 30);
		int pattern = c.pattern;
		Tap(p, c);
		Assert.Equal(eInsectType.Cocoon, c.type);
		Assert.Equal(1, Globals.Instance.killPerInsect[Common.BuildString(eInsectType.Caterpillar, pattern)]);
		Vector2 at = At(c);
		p.Do("wait 5");
		Assert.Equal(at, At(c));
		p.Do("wait 5.5");
		Assert.Equal(eInsectType.Moth, c.type);
		p.Do("wait 0.5");
		Assert.True(c.moving);
		Assert.NotEqual(at, At(c));
	}

	[Fact]
	public void KillsInARowShowCombosLadybugsCostAndEachKillCountsInTheIndex()
	{
		Player p = Game(eGameMode.TimeAttack, 15, 11);
		TimeAttack ta = Mode<TimeAttack>();
		Insect a = Until(p, () => Find(eInsectType.Fly) ?? Find(eInsectType.Ant), 10);
		string key = Common.BuildString(a.type, a.pattern);
		Tap(p, a);
		Assert.Equal(1, Globals.Instance.killPerInsect[key]);
		Insect b = Until(p, () => Alive().FirstOrDefault(i => i.hitRequired == 1 && i.type != eInsectType.LadyBug && i.type != eInsectType.Caterpillar && OnField(i)), 10);
		string s = Tap(p, b) + p.Do("show");
		Assert.Contains("combo_text: Combo", s);
		Assert.Contains("combo_nb: 2", s);
		Miss(p);
		Assert.Equal(0, ta.combo);

		Insect lady = Until(p, () => { TapAll(p); return Find(eInsectType.LadyBug); }, 30);
		int score = ta.score;
		float t = ta.currentTime;
		s = Tap(p, lady);
		Assert.Contains("[audio] play ohno", s);
		Assert.True(ta.score < score);
		Assert.True(ta.currentTime < t - 0.9f);
	}

	[Fact]
	public void BigFliesDashAndNightGamesHaveTheirFilterSkinsAndSound()
	{
		Player p = Game(eGameMode.Invasion, 20, 13);
		Insect big = Until(p, () => Find(eInsectType.BigFly), 20);
		float[] speeds = Enumerable.Range(0, 60).Select(k => { p.Do("wait 0.05"); return big.verticalSpeed; }).ToArray();
		Assert.Contains(6f, speeds);
		Assert.Contains(8f, speeds);

		// seed 2 draws a night
		p = new Player(2);
		p.Do("wait 3");
		Globals.Instance.mode = eGameMode.Invasion;
		Globals.Instance.currentLoadingScene = "Game";
		Application.LoadLevel("Loading");
		string s = p.Do("wait 3\nshow");
		Assert.True(Globals.Instance.isNight);
		Assert.True(Gs.NightFilter.enabled);
		Assert.Contains("[audio] loop night", s);
		Assert.Contains("insect Fly 3 at", s);
		Assert.DoesNotContain("insect Fly 0 at", s);
	}

	[Fact]
	public void LevelFormulasSetHowManyInsectsComeAndOfWhichKinds()
	{
		Player p = Game(eGameMode.Invasion, 1, 14);
		p.Do("wait 8");
		Assert.True(Alive().All(i => i.type == eInsectType.Fly));
		int low = Alive().Length;

		p = Game(eGameMode.Invasion, 40, 14);
		p.Do("wait 8");
		Assert.True(Alive().Length > low * 2);
		Assert.True(Alive().Select(i => i.type).Distinct().Count() >= 4);

		p = Game(eGameMode.TimeAttack, 20, 14);
		Assert.InRange(Mode<TimeAttack>().lp_insect, 60, 75);
		Assert.NotNull(Until(p, () => Find(eInsectType.Cockroach), 10));
		p = Game(eGameMode.DefendThePizza, 20, 14);
		Assert.InRange(Mode<DefendThePizza>().lp_insect, 60, 80);
	}

	// ---- coins ----
	[Fact]
	public void KilledInsectsDropCoinsThatATapPicksUpTwiceAsManyWhenDoubled()
	{
		Player p = Game(eGameMode.Invasion, 10, 15);
		Bonus coin = Until(p, () => { TapAll(p); return Object.FindObjectsOfType<Bonus>().FirstOrDefault(b => b.enabled && b.type == eBonusType.Coins && OnField(b)); }, 30);
		int coins = Globals.Instance.coins_count.val;
		string s = Tap(p, coin) + p.Do("show");
		Assert.Equal(coins + 1, Globals.Instance.coins_count.val);
		Assert.Contains("coin_value(Clone): + 1", s);
		Assert.Contains("ig_Coins: " + (coins + 1), s);

		Globals.Instance.double_coins = true;
		coin = Until(p, () => { TapAll(p); return Object.FindObjectsOfType<Bonus>().FirstOrDefault(b => b.enabled && b.type == eBonusType.Coins && OnField(b)); }, 30);
		Tap(p, coin);
		Assert.Equal(coins + 3, Globals.Instance.coins_count.val);
	}
}
