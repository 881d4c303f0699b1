// Stand-in for the Soomla store's StoreInfo: the goods of the last store assets set, found by product id.
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreInfo
	{
		private static Dictionary<string, PurchasableVirtualItem> byProductId = new Dictionary<string, PurchasableVirtualItem>();

		public static void SetStoreAssets(IStoreAssets storeAssets)
		{
			byProductId.Clear();
			foreach (VirtualGood good in storeAssets.GetGoods())
			{
				PurchaseWithMarket market = good.PurchaseType as PurchaseWithMarket;
				if (market != null)
					byProductId[market.MarketItem.ProductId] = good;
			}
		}

		/// <summary>Null when no good is sold under this product id.</summary>
		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			PurchasableVirtualItem item;
			byProductId.TryGetValue(productId, out item);
			return item;
		}

		internal static List<MarketItem> GetMarketItems()
		{
			List<MarketItem> items = new List<MarketItem>();
			foreach (PurchasableVirtualItem item in byProductId.Values)
				items.Add(((PurchaseWithMarket)item.PurchaseType).MarketItem);
			return items;
		}
	}
}
