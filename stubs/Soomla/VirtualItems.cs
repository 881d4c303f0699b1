// Stand-in for the Soomla store's item model: the store assets, virtual goods and the market purchase type with its market item.
namespace Soomla.Store
{
	public interface IStoreAssets
	{
		VirtualGood[] GetGoods();
	}

	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	/// <summary>A good bought once and kept: its balance is 0 or 1.</summary>
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(productId, price);
		}
	}

	/// <summary>No market answers here, so MarketPriceAndCurrency (the localized price) stays empty.</summary>
	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency = string.Empty;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}
}
