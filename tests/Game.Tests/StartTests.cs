/*
 * Checks the start of a run: the loading scene shows a hint and loading text, then home shows zero
 * coins and a record label for each of four modes. A second load of the Loading scene must leave
 * one instance of each listed manager and log no exception.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LoadingShowsATipThenHomeShowsCoinsAndRecords()
	{
		Player p = new Player();
		string loading = p.Do("wait 0.02\nshow");
		Assert.Contains("== Loading", loading);
		Assert.Contains("loading: Loading.", loading);
		Assert.Contains("hint: ", loading);
		// The hint must hold text rather than a value starting with res_tip.
		Assert.DoesNotContain("hint: res_tip", loading);

		string home = p.Do("wait 3\nshow");
		Assert.Contains("== Home", home);
		Assert.Contains("coins_count: 0", home);
		foreach (string record in new[] { "recordPizza", "recordInvasion", "recordSurvival", "recordMix" })
			Assert.Contains(record + ": Kitchen", home);
		Assert.DoesNotContain("Exception", loading + home);
	}

	[Fact]
	public void ASecondLoadingKeepsOneCopyOfEachManager()
	{
		Player p = new Player();
		p.Do("wait 3");
		// Reloading Loading on top of a running home puts the managers from the first load beside
		// any new ones; each Single assert then shows exactly one instance per type remains.
		Application.LoadLevel("Loading");
		string log = p.Do("wait 0.03");
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Single(Object.FindObjectsOfType<Globals>());
		Assert.Single(Object.FindObjectsOfType<PluginScript>());
		Assert.Single(Object.FindObjectsOfType<AchievementsFactory>());
		Assert.Single(Object.FindObjectsOfType<SoundEventManager>());
		Assert.DoesNotContain("Exception", log);
	}
}
