// Stand-in for Unity Ads' Advertisement class: supported, ready once initialized; Show answers with a result a test may set.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		internal static bool initialized;

		// What the next shown ad answers (tests may pick another).
		public static ShowResult nextResult = ShowResult.Finished;

		public static bool isSupported
		{
			get { return true; }
		}

		public static void Initialize(string gameId)
		{
			initialized = true;
		}

		public static bool isReady()
		{
			return initialized;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null)
				options.resultCallback(initialized ? nextResult : ShowResult.Failed);
		}
	}
}
