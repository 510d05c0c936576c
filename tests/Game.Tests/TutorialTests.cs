/*
 * Plays the first-run tutorial started by new Player(1): each step's popup is read through show,
 * dismissed with puButton, and answered by tapping a fly, a coin or a ladybug, or by dragging a
 * power-up onto the field at (450, 700). The checks follow the popup titles and descriptions, the
 * in-game coin count ig_Coins, and the tutorial's cursor and round mask. The run ends in Invasion
 * mode with the saved coin count at 0.
 */
using System.Linq;
using GlobalEnums;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>Taps the first living insect of the type (or a coin) where it stands on the screen.</summary>
	static string Tap(Player p, eInsectType? type)
	{
		// First throws when no coin bonus or living insect in the 100–1300 screen-height band
		// exists, so a step that spawns nothing fails here.
		Component c = type == null ? Object.FindObjectsOfType<Bonus>().First(b => b.type == eBonusType.Coins)
			: Object.FindObjectsOfType<Insect>().First(i => i.type == type && !i.dead && Device.ScreenPoint(i.gameObject).y is > 100 and < 1300);
		Vector2 at = Device.ScreenPoint(c.gameObject);
		// The 0.2 s wait lets the tap take effect before show prints the state.
		return p.Do("tap " + at.x + " " + at.y + "\nwait 0.2\nshow");
	}

	[Fact]
	public void TheFirstPlayTeachesTheNineStepsThenGoesOnAsInvasion()
	{
		Player p = new Player(1);
		string log = p.Do("wait 3\nclick btn_play\nwait 4\nshow");
		Assert.Contains("puDesc: Tap the fly to smash it.", log);
		p.Do("click puButton\nwait 0.5");
		Tap(p, eInsectType.Fly);
		Assert.Contains("puTitle: Coins", p.Do("wait 1\nshow"));
		p.Do("click puButton");
		Assert.Contains("ig_Coins: 1", Tap(p, null));
		Assert.Contains("puTitle: Smash them all", p.Do("wait 2\nshow"));
		Assert.Contains("puTitle: Ladybugs", p.Do("click puButton\nwait 3.5\nshow"));
		log = p.Do("click puButton\nwait 1.5\nshow");
		Assert.Contains("puTitle: Honey pot", log);
		Assert.Contains("ig_Coins: 21", log);
		Tutorial t = Object.FindObjectOfType<Tutorial>();
		Assert.True(t.cursor.enabled && t.round_mask.gameObject.activeSelf);
		// The rounded screen x of the cursor must be 190 while the honey pot step is shown.
		Assert.Equal(190, Mathf.RoundToInt(Device.ScreenPoint(t.cursor.gameObject).x));

		// dropped back on its button, the pot is refunded and the step asked again
		log = p.Do("click puButton\nwait 0.5\ndrag btn_honeypot 155 85\nwait 0.5\nshow");
		Assert.Contains("ig_Coins: 21", log);
		Assert.Contains("puTitle: Honey pot", log);
		log = p.Do("click puButton\nwait 0.5\ndrag btn_honeypot 450 700\nwait 2\nshow");
		// Dropped on the field, the pot costs its 20 coins: 21 → 1.
		Assert.Contains("ig_Coins: 1", log);
		// Once the pot is placed, both the cursor and the mask are hidden.
		Assert.False(t.cursor.enabled || t.round_mask.gameObject.activeSelf);
		Assert.Contains("puDesc: You smashed a ladybug! Never tap them.", Tap(p, eInsectType.LadyBug));

		log = p.Do("click puButton\nwait 4\nshow");
		Assert.Contains("puDesc: Drag the landmine onto the field. It blows up after 3 seconds.", log);
		// The coin count rises from 1 to 51 before the landmine step, and to 101 after the
		// landmine is dragged in the spray step.
		Assert.Contains("ig_Coins: 51", log);
		Assert.Contains("puTitle: Slow time", p.Do("drag btn_landmine 450 700\nwait 4.5\nshow"));
		Assert.Contains("puTitle: Exterminator spray", p.Do("drag btn_slowtime 450 700\nwait 4.5\nshow"));
		Assert.Contains("ig_Coins: 101", p.Do("drag btn_landmine 450 700\nwait 0.1\nshow"));
		Assert.Contains("puTitle: Well done!", p.Do("drag btn_spray 450 700\nwait 5.5\nshow"));
		log = p.Do("click puButton\nwait 2\nshow");
		Assert.Equal(eGameMode.Invasion, Globals.Instance.mode);
		// The saved coin count is 0 after the tutorial, whatever ig_Coins showed during it.
		Assert.Equal(0, Globals.Instance.coins_count.val);
		Assert.Contains("gauge_label: ", log);
		Assert.DoesNotContain("Exception", log);
	}
}
