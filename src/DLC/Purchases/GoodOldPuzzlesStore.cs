using System.Collections.Generic;
using Soomla.Store;

namespace DLC.Purchases
{
    /// <summary>
    /// The store's assets: the no-ads and My Images unlocks, and a lifetime good for each valid trading item of the
    /// catalogue, bought with the market. A good's item id is its product id, so balances are read by product id.
    /// </summary>
    public class GoodOldPuzzlesStore : IStoreAssets
    {
        public static readonly LifetimeVG NO_ADS = new LifetimeVG("No Ads", "Removes the ads", "no_ads", new PurchaseWithMarket("no_ads", 0));
        public static readonly LifetimeVG SET_MYIMAGES = new LifetimeVG("My Images", "Unlimited puzzles from your own images", "set_myimages", new PurchaseWithMarket("set_myimages", 0));

        public VirtualGood[] GetGoods()
        {
            Dictionary<string, VirtualGood> goods = new Dictionary<string, VirtualGood>();
            goods[NO_ADS.ItemId] = NO_ADS;
            goods[SET_MYIMAGES.ItemId] = SET_MYIMAGES;

            // Content is not loaded yet when ContentLoader.Init hands these assets to the store.
            if (Content.Instance != null)
            {
                foreach (TradingItem item in Content.Instance.TradingItems.Values)
                {
                    if (item.IsValid)
                    {
                        goods[item.ProductID] = new LifetimeVG(item.Name, item.Description, item.ProductID, new PurchaseWithMarket(item.ProductID, item.Cost));
                    }
                }
            }
            return new List<VirtualGood>(goods.Values).ToArray();
        }
    }
}
