// Stand-in for the phone plugin's GameServices class (AndroidPlugin): sign-in that succeeds, achievements and leaderboards printed, cloud slots kept in files.
using System.IO;
using UnityEngine;

namespace AndroidPlugin
{
	public static class GameServices
	{
		internal static bool signedIn;

		public static void signIn()
		{
			Core.Print("GameServices.signIn");
			signedIn = true;
			Core.Answer(h => h.GameServices_onSignInSucceeded());
		}

		public static void signOut()
		{
			Core.Print("GameServices.signOut");
			signedIn = false;
		}

		// Asked every frame: answers without printing.
		public static bool isSignedIn()
		{
			return signedIn;
		}

		public static class Achievements
		{
			public static void unlock(string id)
			{
				Core.Print("GameServices.Achievements.unlock", id);
			}

			public static void increment(string id, int steps)
			{
				Core.Print("GameServices.Achievements.increment", id, steps);
			}

			public static void show()
			{
				Core.Print("GameServices.Achievements.show");
			}
		}

		public static class Leaderboards
		{
			public static void submitScore(string id, long score)
			{
				Core.Print("GameServices.Leaderboards.submitScore", id, score);
			}

			public static void showAll()
			{
				Core.Print("GameServices.Leaderboards.showAll");
			}
		}

		// Cloud save slots, one file per slot in the app's data folder.
		public static class AppState
		{
			static string SlotPath(int stateKey)
			{
				return Path.Combine(Application.persistentDataPath, "cloud_slot_" + stateKey);
			}

			static void Save(int stateKey, byte[] data)
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllBytes(SlotPath(stateKey), data ?? new byte[0]);
			}

			public static void updateImmediate(int stateKey, byte[] data)
			{
				Core.Print("GameServices.AppState.updateImmediate", stateKey, data);
				Save(stateKey, data);
			}

			public static void load(int stateKey)
			{
				Core.Print("GameServices.AppState.load", stateKey);
				byte[] data = File.Exists(SlotPath(stateKey)) ? File.ReadAllBytes(SlotPath(stateKey)) : null;
				Core.Answer(h => h.GameServices_onStateLoaded(0, stateKey, data));
			}

			public static void resolve(int stateKey, string resolvedVersion, byte[] data)
			{
				Core.Print("GameServices.AppState.resolve", stateKey, resolvedVersion, data);
				Save(stateKey, data);
			}
		}
	}
}
