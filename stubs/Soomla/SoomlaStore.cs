// Stand-in for the Soomla store's SoomlaStore: no billing service; a market purchase answers as when the user cancels.
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		/// <summary>Test hook: the next market purchase completes instead of being cancelled. Only a test's own call sets it.</summary>
		public static bool TestCompleteNextPurchase = false;

		/// <summary>Test hook: sets the balance of a good, as if bought (1) or not (0).</summary>
		public static void TestSetBalance(string itemId, int balance)
		{
			StoreInventory.Balances[itemId] = balance;
		}

		public static void Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.SetStoreAssets(storeAssets);
		}

		public static void BuyMarketItem(string productId, string payload)
		{
			PurchasableVirtualItem item = StoreInfo.GetPurchasableItemWithProductId(productId);
			if (item == null)
			{
				StoreEvents.OnUnexpectedStoreError(0);
				return;
			}
			if (!TestCompleteNextPurchase)
			{
				StoreEvents.OnMarketPurchaseCancelled(item);
				return;
			}
			TestCompleteNextPurchase = false;
			StoreInventory.Balances[item.ItemId] = 1;
			StoreEvents.OnMarketPurchase(item, payload, new Dictionary<string, string>());
		}

		/// <summary>Restores the transactions (the balances held here) and refreshes the market items.</summary>
		public static void RefreshInventory()
		{
			StoreEvents.OnRestoreTransactionsFinished(true);
			RefreshMarketItemsDetails();
		}

		public static void RefreshMarketItemsDetails()
		{
			StoreEvents.OnMarketItemsRefreshFinished(StoreInfo.GetMarketItems());
		}
	}
}
