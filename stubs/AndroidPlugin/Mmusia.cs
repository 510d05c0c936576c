// Stand-in for the phone plugin's Mmusia class (AndroidPlugin): more-games pages and ask-for-rate, each call printed.
namespace AndroidPlugin
{
	public static class Mmusia
	{
		public static void showMoreGames()
		{
			Core.Print("Mmusia.showMoreGames");
		}

		public static void showOtherGames()
		{
			Core.Print("Mmusia.showOtherGames");
		}

		public static void showNews()
		{
			Core.Print("Mmusia.showNews");
		}

		public static void startAsk4Rate()
		{
			Core.Print("Mmusia.startAsk4Rate");
		}

		public static void showAsk4Rate()
		{
			Core.Print("Mmusia.showAsk4Rate");
		}
	}
}
