// Stand-in for the phone plugin's Inapp class (AndroidPlugin): billing that never takes a payment.
namespace AndroidPlugin
{
	public static class Inapp
	{
		public static void requestPurchase(string itemId)
		{
			Core.Print("Inapp.requestPurchase", itemId);
			Core.Answer(h => h.Inapp_onItemPurchaseNOK(itemId));
		}

		// Nothing was ever bought, so there is nothing to restore.
		public static void requestRestoreTransactions()
		{
			Core.Print("Inapp.requestRestoreTransactions");
			Core.Answer(h => h.Inapp_onEmptyOrder());
		}
	}
}
