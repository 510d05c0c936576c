// Stand-in for the phone plugin's Adskit class (AndroidPlugin): banner and interstitial ads, each call printed.
using System;

namespace AndroidPlugin
{
	public static class Adskit
	{
		public enum AdProvider
		{
			ADMOB,
			AMAZON
		}

		// The ad size and position are the game's own enums (PluginProps.AdType, PluginProps.AdUserPos).
		public static void addAdView(string identifier, AdProvider provider, Enum type, Enum position)
		{
			Core.Print("Adskit.addAdView", identifier, provider, type, position);
		}

		public static void setKeywords(int index, string[] keywords)
		{
			Core.Print("Adskit.setKeywords", index, keywords);
		}

		public static void showAds(int index)
		{
			Core.Print("Adskit.showAds", index);
		}

		public static void hideAds(int index)
		{
			Core.Print("Adskit.hideAds", index);
		}

		public static void addInterstitialAd(string identifier)
		{
			Core.Print("Adskit.addInterstitialAd", identifier);
		}

		public static void preloadInterstitialAd(int index)
		{
			Core.Print("Adskit.preloadInterstitialAd", index);
		}

		public static void showInterstitialAd(int index)
		{
			Core.Print("Adskit.showInterstitialAd", index);
		}
	}
}
