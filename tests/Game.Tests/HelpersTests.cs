/*
 * Calls helper classes directly: preferences saved through PlayerPrefs with or without crypt,
 * their change events, fields read off scripts by name, HSL colours, and the object pools of
 * Spawner and BaseSpawner, plus the MiniJson extension methods. FreshPrefs points the save folder
 * at a new empty one before a fact writes, so each starts with no stored values;
 * PlayerPrefs.Reload makes the values written so far be read back from that folder. Facts that
 * need a scene build a Player first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using GlobalEnums;
using UnityEngine;
using Xunit;

/// <summary>The helpers that scripts call and no scene runs by itself.</summary>
public class HelpersTests
{
	// local time: its binary form has the sign bit set, and the low half does too
	static readonly DateTime Day = new DateTime(2020, 2, 29, 13, 5, 7, DateTimeKind.Local);

	static void FreshPrefs()
	{
		// A random folder name, so values from another fact or run are never found.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
		PlayerPrefs.Reload();
	}

	[Fact]
	public void EveryPreferenceKindReadsBackItsValueOrItsDefaultPlainAndCrypt()
	{
		// The same round trip runs twice, plain and then with crypt.
		foreach (bool crypt in new[] { false, true })
		{
			FreshPrefs();
			new PlayerPreferenceBool { key = "b", crypt = crypt }.val = true;
			new Globals.PPEnumColor { key = "e", defaultValue = "Green", crypt = crypt }.val = eBloodColor.Red;
			new PlayerPreferenceDateTime { key = "d", defaultValue = new SerDateTime(), crypt = crypt }.val = Day;
			new PlayerPreferenceArrayInt { key = "ai", crypt = crypt }[2] = 5;
			new PlayerPreferenceArrayString { key = "as", crypt = crypt }[1] = "x";
			new PlayerPreferenceArrayBool { key = "ab", crypt = crypt }[0] = true;
			new PlayerPreferenceArrayDateTime { key = "ad", defaultValue = new SerDateTime(), crypt = crypt }[3] = Day;
			new PlayerPreferenceStringMapOfInt { key = "mi", defaultValue = "0", crypt = crypt }["Fly"] = 12;
			new PlayerPreferenceStringMapOfBool { key = "mb", defaultValue = "", crypt = crypt }["Fly"] = true;
			new PlayerPreferenceStringMapOfString { key = "ms", defaultValue = "", crypt = crypt }["Fly"] = "y";
			new PlayerPreferenceStringMapOfDateTime { key = "md", defaultValue = "", crypt = crypt }["Fly"] = Day;
			// Reloads, so the reads below come back from the stored values rather than from the
			// objects that wrote them.
			PlayerPrefs.Reload();

			Assert.True(new PlayerPreferenceBool { key = "b", crypt = crypt }.val);
			Assert.Equal(eBloodColor.Red, new Globals.PPEnumColor { key = "e", defaultValue = "Green", crypt = crypt }.val);
			// e2 was never written, so the default string "Purple" is parsed as the enum.
			Assert.Equal(eBloodColor.Purple, new Globals.PPEnumColor { key = "e2", defaultValue = "Purple", crypt = crypt }.val);
			Assert.Equal(Day, new PlayerPreferenceDateTime { key = "d", defaultValue = new SerDateTime(), crypt = crypt }.val);
			SerDateTime start = new SerDateTime { d = Day.AddDays(1) };
			Assert.Equal(Day.AddDays(1), new PlayerPreferenceDateTime { key = "d2", defaultValue = start, crypt = crypt }.val);
			PlayerPreferenceArrayInt ai = new PlayerPreferenceArrayInt { key = "ai", defaultValue = -1, crypt = crypt };
			// Unwritten elements 0 and 1 give the default -1, and element 2 gives the stored 5.
			Assert.Equal(new[] { -1, -1, 5 }, new[] { ai[0], ai[1], ai[2] });
			Assert.Equal("x", new PlayerPreferenceArrayString { key = "as", crypt = crypt }[1]);
			Assert.True(new PlayerPreferenceArrayBool { key = "ab", crypt = crypt }[0]);
			PlayerPreferenceArrayDateTime ad = new PlayerPreferenceArrayDateTime { key = "ad", defaultValue = start, crypt = crypt };
			// Element 2 was never written and gives start; element 3 gives Day.
			Assert.Equal(new[] { Day.AddDays(1), Day }, new[] { ad[2], ad[3] });
			PlayerPreferenceStringMapOfInt mi = new PlayerPreferenceStringMapOfInt { key = "mi", defaultValue = "0", crypt = crypt };
			// A missing key gives the default "0", read as 0.
			Assert.Equal(new[] { 12, 0 }, new[] { mi["Fly"], mi["Ant"] });
			PlayerPreferenceStringMapOfBool mb = new PlayerPreferenceStringMapOfBool { key = "mb", defaultValue = "", crypt = crypt };
			Assert.Equal(new[] { true, false }, new[] { mb["Fly"], mb["Ant"] });
			Assert.Equal("y", new PlayerPreferenceStringMapOfString { key = "ms", defaultValue = "", crypt = crypt }["Fly"]);
			PlayerPreferenceStringMapOfDateTime md = new PlayerPreferenceStringMapOfDateTime { key = "md", defaultValue = "", crypt = crypt };
			Assert.Equal(Day, md["Fly"]);
			// an unreadable date reads as now
			Assert.InRange(md["Ant"], DateTime.Now.AddMinutes(-1), DateTime.Now);
			// A plain map stores each entry under its own key such as "mi[Fly]"; the crypt one
			// stores no key by that name.
			Assert.Equal(!crypt, PlayerPrefs.HasKey("mi[Fly]"));
		}
	}

	[Fact]
	public void ChangeEventsTellEachChangeAndTheSingleValuesSkipAnUnchangedOne()
	{
		FreshPrefs();
		List<string> seen = new List<string>();
		PlayerPreference i = new PlayerPreference { key = "i" };
		i.onchange += v => seen.Add("i" + v);
		i.addOnChange(() => seen.Add("i"));
		i.val = 3;
		i.val = 3;
		PlayerPreferenceBool b = new PlayerPreferenceBool { key = "b" };
		b.onchange += v => seen.Add("b" + v);
		b.val = false;
		b.val = true;
		PlayerPreferenceString s = new PlayerPreferenceString { key = "s", defaultValue = "", crypt = true };
		s.onchange += v => seen.Add("s" + v);
		s.val = "a";
		s.val = "a";
		Globals.PPEnumColor e = new Globals.PPEnumColor { key = "e", defaultValue = "Green" };
		e.onchange += v => seen.Add("e" + v);
		e.addOnChange(() => seen.Add("e"));
		e.val = eBloodColor.Red;
		e.val = eBloodColor.Red;
		// Removing a handler from the enum preference's onchange throws.
		Assert.Throws<UnityException>(() => e.onchange -= v => { });
		PlayerPreferenceStringMapOfInt m = new PlayerPreferenceStringMapOfInt { key = "m", defaultValue = "0" };
		m.onchange += (k, v) => seen.Add("m" + k + v);
		m["Fly"] = 2;
		PlayerPreferenceArrayBool a = new PlayerPreferenceArrayBool { key = "a" };
		a.onchange += (k, v) => seen.Add("a" + k + v);
		a[4] = true;
		PlayerPreferenceDateTime d = new PlayerPreferenceDateTime { key = "d", defaultValue = new SerDateTime() };
		d.onchange += v => seen.Add("d" + v.Year);
		d.val = Day;
		// Trace: i and s fire once for their two equal writes, e fires both times, the map passes
		// key and value, the array index and value.
		Assert.Equal(new[] { "i3", "i", "bFalse", "bTrue", "sa", "eRed", "e", "eRed", "e", "mFly2", "a4True", "d2020" }, seen);
	}

	static Dictionary<string, string> Stored()
	{
		string json = File.ReadAllText(Path.Combine(Application.persistentDataPath, "prefs.json"));
		// Turns the saved prefs.json into key and text pairs, so the raw stored form can be
		// inspected.
		return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(json).ToDictionary(p => p.Key, p => p.Value.ToString());
	}

	[Fact]
	public void ACryptValueIsHiddenAndTamperingGivesTheDefault()
	{
		FreshPrefs();
		new PlayerPreference { key = "coins", crypt = true }.val = 500;
		// The only stored key is the crypt one for "coins", so its name can be taken without
		// knowing how it is made.
		string coins = Stored().Single().Key;
		new PlayerPreference { key = "gems", crypt = true }.val = 5;
		string gems = Stored().Keys.Single(k => k != coins);
		Assert.DoesNotContain("500", Stored()[coins]);
		Assert.StartsWith("sp_", coins);

		// the coins' value copied over the gems' is refused, as is a damaged one
		PlayerPrefs.SetString(gems, PlayerPrefs.GetString(coins));
		// A crypt value is tied to its key: the coins' stored text under the gems' key reads as
		// the default.
		Assert.Equal(-1, new PlayerPreference { key = "gems", defaultValue = -1, crypt = true }.val);
		// Changing the first four characters also gives the default, as does text that is not
		// base64.
		PlayerPrefs.SetString(coins, "AAAA" + PlayerPrefs.GetString(coins).Substring(4));
		Assert.Equal(-1, new PlayerPreference { key = "coins", defaultValue = -1, crypt = true }.val);
		PlayerPrefs.SetString(coins, "not base64!");
		Assert.Equal(-1, new PlayerPreference { key = "coins", defaultValue = -1, crypt = true }.val);
	}

	[Fact]
	public void AScriptFieldReadsANamedFieldOfANamedComponentOnce()
	{
		new Player();
		ScriptFieldPlayerPreference coins = new ScriptFieldPlayerPreference { mb = Globals.Instance.gameObject, ty = "Globals", field = "coins_count" };
		PlayerPreference first = Globals.Instance.coins_count;
		Assert.Same(first, coins.f);
		Globals.Instance.coins_count = new PlayerPreference();
		// Replacing the field on Globals does not change f, so the field is read once and then
		// kept.
		Assert.Same(first, coins.f);
		ScriptFieldPlayerPreferenceRoot sound = new ScriptFieldPlayerPreferenceRoot { mb = Globals.Instance.gameObject, ty = "Globals", field = "playSound" };
		Assert.Same(Globals.Instance.playSound, sound.f);
	}

	static void Same(Color a, Color b)
	{
		// Each part is compared to three decimal places.
		Assert.Equal(a.r, b.r, 3);
		Assert.Equal(a.g, b.g, 3);
		Assert.Equal(a.b, b.b, 3);
		Assert.Equal(a.a, b.a, 3);
	}

	[Fact]
	public void ColorHslGoesToAndFromRgbInEverySixthOfTheWheelAndClampsItsParts()
	{
		// The colours cover each sixth of the hue wheel, plus one with alpha 0.3 and a grey.
		Color[] colors = { new Color(1, 0.5f, 0), new Color(0.5f, 1, 0), new Color(0.25f, 0.75f, 0.5f), new Color(0, 0.5f, 1), new Color(0.25f, 0, 0.5f), new Color(1, 0, 0.5f, 0.3f), new Color(0.4f, 0.4f, 0.4f) };
		foreach (Color c in colors) Same(c, new ColorHsl(c).getRGBColor());
		ColorHsl orange = new ColorHsl(colors[0]);
		Assert.Equal("HSL(30.000, 1.000, 0.500, 1.000)", orange.ToString());
		// Pure red plus half blue (1, 0, 0.5) lies at hue 330.
		Assert.Equal(330, new ColorHsl(colors[5]).h);
		Assert.Equal(0, new ColorHsl(colors[6]).s);

		ColorHsl x = new ColorHsl(orange) { h = 400, s = 2, l = -1, a = 7 };
		// The initializer's values are clamped: h 400 to 360, s 2 to 1, l -1 to 0, a 7 to 1.
		Assert.Equal("HSL(360.000, 1.000, 0.000, 1.000)", x.ToString());
		x.h = -5;
		Assert.Equal(0, x.h);
		// Hue 360 gives the same red as hue 0.
		Same(Color.red, new ColorHsl(360, 1, 0.5f).getRGBColor());
		Same(new Color(0, 0, 1, 0.5f), new ColorHsl(240, 1, 0.5f, 0.5f).getRGBColor());
	}

	static GameObject Prefab(string name, params Type[] components) { return Build.Prefab(Build.Obj(name, null, components)); }

	[Fact]
	public void SpawnersPoolHandsOutAndTakesBackCopiesOfItsPrefabs()
	{
		Player p = new Player();
		GameObject puff = Prefab("Puff");
		Assert.False(Spawner.isInitPrefab(puff));
		// The second call, asking for 5, does not change the pool, which keeps its 2 copies.
		Spawner.InitPrefab(puff, 2);
		Spawner.InitPrefab(puff, 5);
		Assert.True(Spawner.isInitPrefab(puff));
		Transform pool = GameObject.Find("Default Spawner").transform;
		Assert.Equal(2, pool.childCount);
		Assert.All(pool.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));

		GameObject a = Spawner.Instantiate(puff, new Vector3(1, 2, 0));
		Assert.True(a.activeSelf);
		Assert.Null(a.transform.parent);
		Assert.Equal(new Vector3(1, 2, 0), a.transform.position);
		Assert.Equal("Puff", a.name);
		Spawner.Instantiate(puff);
		// an empty pool makes fifteen more
		Spawner.Instantiate(puff);
		// Trace: 2 copies, both handed out; the third call finds the pool empty, makes 15 and
		// hands one out, leaving 14.
		Assert.Equal(14, pool.childCount);
		Spawner.Destroy(a);
		Assert.False(a.activeSelf);
		Assert.Same(pool, a.transform.parent);
		// A prefab never initialised gives null.
		Assert.Null(Spawner.Instantiate(Prefab("Unknown")));

		Spawner.DestroyPrefab(puff);
		// One short wait lets the destroyed copies leave the pool.
		p.Do("wait 0.02");
		Assert.Equal(0, pool.childCount);
		Assert.False(Spawner.isInitPrefab(puff));
	}

	[Fact]
	public void ABaseSpawnerReusesItsDeletedObjectsAndTheFirstWhenFull()
	{
		new Player();
		GameObject bug = Prefab("Bug", typeof(BaseSpawnable));
		BaseSpawner<BaseSpawnable> sp = new BaseSpawner<BaseSpawnable>(20, bug);
		Assert.Equal("Spawners", sp.Root.transform.parent.name);
		// a tenth made at once, deleted until allocated
		Assert.Equal(2, sp.Root.transform.childCount);
		Assert.All(sp.Root.transform.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));

		BaseSpawnable a = sp.Allocate(), b = sp.Allocate(), c = sp.Allocate();
		// The third allocation adds a third child, since only two were made.
		Assert.Equal(3, sp.Root.transform.childCount);
		Assert.True(c.enabled && c.gameObject.activeSelf);
		a.Deleted = true;
		Assert.False(a.enabled || a.gameObject.activeSelf);
		// Count still has a until Update removes the deleted one; the next Allocate then reuses
		// it.
		Assert.Equal(3, sp.Count);
		sp.Update();
		Assert.Equal(2, sp.Count);
		Assert.Same(a, sp.Allocate());
		Assert.True(a.gameObject.activeSelf);

		BaseSpawner<BaseSpawnable> small = new BaseSpawner<BaseSpawnable>(2, bug);
		BaseSpawnable first = small.Allocate();
		small.Allocate();
		// A spawner with a capacity of 2 hands out its first object again when full, so Count
		// stays 2.
		Assert.Same(first, small.Allocate());
		Assert.Equal(2, small.Count);
	}

	[Fact]
	public void MiniJsonExtensionsWriteAndReadTablesAndLists()
	{
		Assert.Equal("{\"a\":\"b\"}", new Dictionary<string, string> { { "a", "b" } }.toJson());
		Assert.Equal("{\"n\":2}", new Hashtable { { "n", 2 } }.toJson());
		Hashtable h = "{\"n\":2,\"l\":[1,\"x\"]}".hashtableFromJson();
		// Numbers come back as double, so 2 reads as 2.0.
		Assert.Equal(2.0, h["n"]);
		Assert.Equal(new object[] { 1.0, "x" }, ((ArrayList)h["l"]).ToArray());
		Assert.Equal(new object[] { true, null }, "[true,null]".arrayListFromJson().ToArray());
		// the wrong shape or no JSON at all gives null
		Assert.Null("[1]".hashtableFromJson());
		Assert.Null("{}".arrayListFromJson());
		Assert.Null("not json".hashtableFromJson());
	}
}
