// Stand-in for the phone plugin's Core class (AndroidPlugin): keeps the event handler, hands it the answers on the next frame, and prints each call.
using System;
using System.Collections.Generic;

namespace AndroidPlugin
{
	public static class Core
	{
		internal static EventHandler handler;
		internal static List<Action<EventHandler>> answers = new List<Action<EventHandler>>();

		public static void Initialize(EventHandler eventHandler)
		{
			handler = eventHandler;
			Print("Core.Initialize", eventHandler == null ? null : eventHandler.GetType().Name);
		}

		// Queries answer without printing: some are asked every frame.
		public static bool IsAmazon()
		{
			return false;
		}

		public static bool HasFacebookApp()
		{
			return false;
		}

		public static string getCountry()
		{
			return "US";
		}

		// Pixels for a length in density-independent pixels, on a 320 dpi phone.
		public static int dpi(int dip)
		{
			return dip * 2;
		}

		public static void showGooglePlayGamePage()
		{
			Print("Core.showGooglePlayGamePage");
		}

		public static void share(string msg, string subject, string title, string url)
		{
			Print("Core.share", msg, subject, title, url);
		}

		public static void showBrowser(string url)
		{
			Print("Core.showBrowser", url);
		}

		// As on the phone, an answer comes after the call has returned: the engine's next frame hands it to the handler.
		internal static void Answer(Action<EventHandler> answer)
		{
			answers.Add(answer);
		}

		internal static void DeliverAnswers()
		{
			if (answers.Count == 0)
				return;
			List<Action<EventHandler>> due = new List<Action<EventHandler>>(answers);
			answers.Clear();
			foreach (Action<EventHandler> answer in due)
				if (handler != null)
					answer(handler);
		}

		internal static void Print(string call, params object[] args)
		{
			List<string> parts = new List<string>();
			parts.Add("[plugin] " + call);
			foreach (object a in args)
			{
				if (a == null)
					parts.Add("null");
				else if (a is byte[])
					parts.Add("<" + ((byte[])a).Length + " bytes>");
				else if (a is string[])
					parts.Add(string.Join(",", (string[])a));
				else
					parts.Add(a.ToString());
			}
			Console.WriteLine(string.Join(" ", parts));
		}
	}
}
