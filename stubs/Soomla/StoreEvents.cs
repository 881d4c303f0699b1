// Stand-in for the Soomla store's StoreEvents: the static events the store raises, each empty until subscribed.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<int> OnUnexpectedStoreError = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };
	}
}
