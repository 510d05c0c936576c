// Stand-in for the phone plugin's Alerts class (AndroidPlugin): local notifications kept in a list and printed.
using System;
using System.Collections.Generic;

namespace AndroidPlugin
{
	public static class Alerts
	{
		internal static readonly List<string> scheduled = new List<string>();

		public static long currentTimeMillis()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		// The time is printed as seconds from now, so that runs print alike.
		public static void add(long timeMillis, string title, string text, string tag)
		{
			string when = "in " + Math.Round((timeMillis - currentTimeMillis()) / 1000.0) + "s";
			scheduled.Add(when + " " + title + ": " + text + " (" + tag + ")");
			Core.Print("Alerts.add", when, title, text, tag);
		}

		public static void clear()
		{
			Core.Print("Alerts.clear", scheduled.Count);
			scheduled.Clear();
		}
	}
}
