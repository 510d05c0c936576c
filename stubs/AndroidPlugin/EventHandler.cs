// Stand-in for the phone plugin's EventHandler (AndroidPlugin): the callbacks the plugin answers through.
namespace AndroidPlugin
{
	public abstract class EventHandler
	{
		public abstract void Mmusia_onAsk4RateClickYes();
		public abstract void Mmusia_onAsk4RateClickNeverAgain();
		public abstract void Mmusia_onAsk4RateClickLater();
		public abstract void Mmusia_AppOfTheDayReady(string key);

		public abstract void GameServices_onSignInCanceled();
		public abstract void GameServices_onSignInFailed();
		public abstract void GameServices_onSignInSucceeded();
		public abstract void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData);
		public abstract void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data);

		public abstract void Inapp_onBillingSupported(string yesNo);
		public abstract void Inapp_onEmptyOrder();
		public abstract void Inapp_onItemPurchaseOK(string itemId);
		public abstract void Inapp_onItemPurchaseNOK(string itemId);
		public abstract void Inapp_onItemPurchaseRefunded(string itemId);
	}
}
