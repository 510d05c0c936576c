using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PreferencesTests
{
	public PreferencesTests()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
		PlayerPrefs.Reload();
	}

	[Fact]
	public void PlainAndCryptPreferencesReadBackAfterReload()
	{
		new PlayerPreference { key = "coins" }.val = 42;
		new PlayerPreference { key = "secret", crypt = true }.val = 7;
		new PlayerPreferenceString { key = "name", crypt = true }.val = "bee";

		PlayerPrefs.Reload();

		Assert.Equal(42, new PlayerPreference { key = "coins" }.val);
		Assert.Equal(7, new PlayerPreference { key = "secret", crypt = true }.val);
		Assert.Equal("bee", new PlayerPreferenceString { key = "name", crypt = true }.val);
		// a crypt value is not stored in the clear under its own key
		Assert.False(PlayerPrefs.HasKey("secret"));
		Assert.Equal(3, new PlayerPreference { key = "missing", defaultValue = 3, crypt = true }.val);
	}
}
