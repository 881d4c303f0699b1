/*
 * Describes a purchasable item parsed from JSON and links it to the store library's catalog
 * through ProductID. LocalizedCost asks that catalog for the market price string, and Update
 * copies the product, text and cost fields only for a higher Version.
 */
using Soomla.Store;
using SimpleJSON;

namespace DLC
{
	public class TradingItem 
	{
		public int Version = 0;
		public string ItemID = string.Empty;
		public string Name = string.Empty;
		public string Description = string.Empty;
		public string ProductID = string.Empty;
		public float Cost = 0f;
		public bool IsAvailable = false;

		public TradingItem() { }
		public TradingItem(JSONNode jsonNode)
		{
			ItemID = (string)jsonNode["item_id"];
			Version = jsonNode["version"].AsInt;
			ProductID = (string)jsonNode["product_id"];
			Name = (string)jsonNode["name"];
			Description = (string)jsonNode["description"];
			Cost = jsonNode["purchase_cost"].AsFloat;
			IsAvailable = jsonNode["available"].AsBool;
		}

		public bool IsValid
		{
			get
			{
				// Valid only with a non-empty ItemID and ProductID and a positive Cost; a Cost of
				// 0 fails.
				return (!(string.IsNullOrEmpty(ItemID) || string.IsNullOrEmpty(ProductID) || Cost <= 0.0f));
			}
		}

		public string LocalizedCost
		{
			get 
			{ 
				// With no product ID there is no catalog lookup, and the price is empty.
				if (string.IsNullOrEmpty(ProductID)) return string.Empty;

				PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId(ProductID);

				// Retrieve the MarketItem
				MarketItem marketItem = ((PurchaseWithMarket)pvi.PurchaseType).MarketItem;

				// Retrieve the localized price
				string localPriceAndCurrency = marketItem.MarketPriceAndCurrency;

				// When the market has no localized price, the stored price is shown with two
				// decimals after a dollar sign, e.g. 1.5 gives $1.50 under a culture that uses a
				// dot separator.
				if (string.IsNullOrEmpty(localPriceAndCurrency))
					return ("$" + marketItem.Price.ToString("F2"));
				else
					return localPriceAndCurrency;
			}
		}

		public PictureSet SinglePictureSet
		{
			get
			{
				return Content.GetPictureSetByProductID(ProductID);
			}
		}

		public void Update(TradingItem tradingItem)
		{
			if (Version < tradingItem.Version)
			{
				ProductID = tradingItem.ProductID;
				Name = tradingItem.Name;
				Description = tradingItem.Description;
				Cost = tradingItem.Cost;
				Version = tradingItem.Version;
			}
		}

	}
}
