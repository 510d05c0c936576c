/*
 * Each test starts a fresh Player, sometimes from HomeTests.Saved(""), runs a text script of
 * waits, clicks, drags or taps, then checks scene objects looked up by name or the log the script
 * returns. ToGame and ToLauncher are shared script openings that reach the play field and the
 * launcher. The checks cover the frame-time readout, the camera viewport, the launcher's slide and
 * button animations, held scrolling, language fonts, platform icons, a sprite colour swap and the
 * mode page's log lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The small parts the scenes hold, each seen through a player's run.</summary>
public class SmallPartsTests
{
	const string ToGame = "wait 3\nclick btn_play\nwait 4";
	const string ToLauncher = "wait 3\nclick btn_play\nwait 3\nclick btn_invasion";

	/// <summary>
	/// GameObject.Find returns null for a missing name, so a wrong name fails with a null reference
	/// rather than an assert.
	/// </summary>
	static float X(string name) { return GameObject.Find(name).transform.localPosition.x; }

	[Fact]
	public void TheFpsDisplayShowsTheFrameTime()
	{
		Assert.Contains("FPSDisplay: 16.7 ms (60 fps)", new Player().Do(ToGame + "\nshow"));
	}

	[Fact]
	public void TheViewportCameraFitsTheFieldBetweenItsMarkers()
	{
		new Player().Do(ToGame);
		Camera view = GameObject.Find("ViewportCamera").GetComponent<Camera>();
		// the markers stand at screen points (0, 1280) and (900, 150)
		Assert.Equal(0, view.rect.x, 3);
		// Width 1 means the markers span the whole 900-wide screen; on a 1400-high screen the
		// lower marker gives y = 150 / 1400 ≈ 0.107 and the gap 1280 − 150 = 1130 gives height ≈
		// 0.807.
		Assert.Equal(150f / 1400, view.rect.y, 3);
		Assert.Equal(1, view.rect.width, 3);
		Assert.Equal(1130f / 1400, view.rect.height, 3);
		// The orthographic size is a base of 1.75 scaled by that same height fraction: 1.75 ×
		// 0.807 ≈ 1.41.
		Assert.Equal(1.75f * 1130 / 1400, view.orthographicSize, 3);
	}

	[Fact]
	public void TheModesBackgroundSlidesUpAsTheLauncherOpens()
	{
		Player p = HomeTests.Saved("");
		p.Do(ToLauncher + "\nwait 0.5");
		Transform bg = GameObject.Find("bg_mode").transform;
		// Half a second in, the background is still partway up; a second later it rests at zero.
		Assert.InRange(bg.localPosition.y, -1000, -400);
		p.Do("wait 1");
		Assert.Equal(Vector3.zero, bg.localPosition);
	}

	[Fact]
	public void TheModeButtonsMoveInWithPlayAndOutWithBack()
	{
		string[] modes = { "btn_pizza", "btn_invasion", "btn_timeattack", "btn_mix", "btn_freestyle" };
		Player p = HomeTests.Saved("");
		p.Do("wait 3\nclick btn_play\nwait 0.1");
		// After 0.1 s the first button has left its 900 start while the last has not yet moved, so
		// the buttons start one after another.
		Assert.InRange(X("btn_pizza"), 1, 899);
		Assert.Equal(900, X("btn_freestyle"));
		p.Do("wait 1.5");
		Assert.All(modes, m => Assert.Equal(0, X(m)));
		p.Do("click back_modes\nwait 0.8");
		Assert.All(modes, m => Assert.Equal(900, X(m)));
	}

	[Fact]
	public void TheLevelListScrollsWhileAnArrowIsHeld()
	{
		Player p = HomeTests.Saved("");
		p.Do(ToLauncher + "\nwait 3\nclick btn_level\nwait 1.5\nclick btn_scroll_down");
		ScrollRect list = GameObject.Find("LevelScroll").GetComponent<ScrollRect>();
		// The click alone does not move the list, which starts at the top (1).
		Assert.Equal(1, list.verticalNormalizedPosition, 4);
		// a drag onto the same spot holds it two frames, a quarter of a row (of 31) a frame
		p.Do("drag btn_scroll_down 830 300");
		// 1 − 2 × 0.25 / 31 ≈ 0.98387.
		Assert.Equal(1 - 2 * 0.25f / 31, list.verticalNormalizedPosition, 4);
		p.Do("drag btn_scroll_up 830 1100");
		// Holding the up arrow for the same two frames brings the list back to the top.
		Assert.Equal(1, list.verticalNormalizedPosition, 4);
	}

	/// <summary>
	/// Single also fails when two Texts share the name, so every lookup checks the name is unique.
	/// </summary>
	static Text Text(string name) { return Object.FindObjectsOfType<Text>().Single(t => t.name == name); }

	static Player InLanguage(SystemLanguage language)
	{
		// The language is set before the Player is made so the new run starts in it.
		Application.systemLanguage = language;
		return new Player();
	}

	[Fact]
	public void TheTextsTakeTheFontOfThePhonesLanguage()
	{
		// The finally puts English back because the engine state is static and later tests share
		// it.
		try
		{
			InLanguage(SystemLanguage.English).Do("wait 3");
			Assert.Equal("Font", Text("coins_count").font.name);
			InLanguage(SystemLanguage.Thai).Do("wait 3");
			Assert.Equal("Font_Thai", Text("coins_count").font.name);
			Player p = InLanguage(SystemLanguage.Russian);
			// At 0.02 s the loading hint already uses SystemFont, so the font is picked before
			// home appears.
			p.Do("wait 0.02");
			Assert.Equal("SystemFont", Text("hint").font.name);
			p.Do("wait 3");
			Assert.Equal("SystemFont", Text("coins_count").font.name);
			Assert.Equal("SystemFont Material", Text("coins_count").material.name);
		}
		finally { Application.systemLanguage = SystemLanguage.English; }
	}

	[Fact]
	public void AnIconForAnotherPlatformIsRemoved()
	{
		new Player().Do("wait 3");
		Assert.Contains(Engine.AllObjects(), g => g.name == "icn_gpgs");
		Assert.DoesNotContain(Engine.AllObjects(), g => g.name == "icn_ios_gamecenter");
	}

	[Fact]
	public void TheSwappedSpritesMaskPixelsTurnCyan()
	{
		new Player().Do(ToGame);
		Texture2D tex = GameObject.Find("ColorSwap").GetComponent<SpriteRenderer>().sprite.texture;
		Assert.Equal(Color.cyan, tex.GetPixel(0, 0));
		Assert.Equal(Color.cyan, tex.GetPixel(1, 1));
		Assert.Equal(Color.white, tex.GetPixel(1, 0));
		Assert.Equal(Color.clear, tex.GetPixel(0, 1));
	}

	[Fact]
	public void TheModePageLogsItsEnablingAndDisabling()
	{
		Player p = HomeTests.Saved("");
		// Do returns only the log of its own script, so each assert sees just that step's
		// messages.
		Assert.DoesNotContain("ModeSelect has been", p.Do("wait 3"));
		Assert.Contains("===ModeSelect has been enabled ===", p.Do("click btn_play\nwait 3"));
		Assert.Contains("===ModeSelect has been disabled ===", p.Do("click btn_mix\nwait 3"));
	}
}
