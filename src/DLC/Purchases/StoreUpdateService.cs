using Soomla.Store;

namespace DLC.Purchases
{
    public static class StoreUpdateService
    {
        /// <summary>
        /// Rebuilds the store's goods from the catalogue's current trading items.
        /// </summary>
        public static void UpdateStore()
        {
            StoreInfo.SetStoreAssets(new GoodOldPuzzlesStore());
        }

        /// <summary>
        /// Asks the market for the items' prices; the answer reaches the packs through StoreEventHandler.
        /// </summary>
        public static void RefreshMarketItems()
        {
            SoomlaStore.RefreshMarketItemsDetails();
        }
    }
}
