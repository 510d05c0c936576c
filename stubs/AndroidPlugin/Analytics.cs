// Stand-in for the phone plugin's Analytics class (AndroidPlugin): prints each tracked event.
namespace AndroidPlugin
{
	public static class Analytics
	{
		public static void trackAndDispatch(string track)
		{
			Core.Print("Analytics.trackAndDispatch", track);
		}
	}
}
