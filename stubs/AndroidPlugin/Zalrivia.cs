// Stand-in for the phone plugin's Zalrivia class (AndroidPlugin): the app of the day, taken from Resources/appofdayios.txt.
using UnityEngine;

namespace AndroidPlugin
{
	public static class Zalrivia
	{
		// Answers "package§iconUrl§storeId§storeUrl" from the list's first line (package;name;storeId;iconUrl;weight).
		public static void sendAppOfTheDay()
		{
			Core.Print("Zalrivia.sendAppOfTheDay");
			string answer = "NOAPPOFDAY";
			TextAsset list = Resources.Load<TextAsset>("appofdayios");
			if (list != null)
			{
				string[] fields = list.text.Split('\n')[0].Trim().Split(';');
				if (fields.Length >= 4)
					answer = fields[0] + "§" + fields[3] + "§" + fields[2] + "§market://details?id=" + fields[0];
			}
			Core.Answer(h => h.Mmusia_AppOfTheDayReady(answer));
		}

		public static void logAppOfDayClick(string idAppOfDay)
		{
			Core.Print("Zalrivia.logAppOfDayClick", idAppOfDay);
		}
	}
}
