/*
 * Subscribes to the store's events once per instance and turns each into menu updates, reaching
 * UIManager.Instance only while UIManager.Available is true. A purchase started by StartPurchase
 * comes back through onMarketPurchase, which removes ads for no-ads, refreshes the bought set's
 * status and closes the purchase dialog. Nothing unsubscribes, so a second instance would handle
 * every event twice.
 */
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;

namespace DLC.Purchases
{
    /// <summary>
    /// Listens to the store's events and hands them on to the menu.
    /// </summary>
    public class StoreEventHandler
    {
        public StoreEventHandler()
        {
            StoreEvents.OnMarketPurchase += onMarketPurchase;
            StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
            StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
            StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
            StoreEvents.OnMarketItemsRefreshFinished += onMarketItemsRefreshFinished;
        }

        public static void StartPurchase(string productID)
        {
            SoomlaStore.BuyMarketItem(productID, string.Empty);
        }

        public void onContentLoaded()
        {
            AdsDestroyer.destroyAds();
        }

        private static string productIdOf(PurchasableVirtualItem item)
        {
            // The cast holds for every good GoodOldPuzzlesStore builds, since each uses
            // PurchaseWithMarket; any other purchase type would throw InvalidCastException.
            return ((PurchaseWithMarket)item.PurchaseType).MarketItem.ProductId;
        }

        private void onMarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
        {
            string productID = productIdOf(item);
            Debug.Log("Market purchase: " + productID);

            if (item.ItemId == GoodOldPuzzlesStore.NO_ADS.ItemId)
            {
                AdsDestroyer.destroyAds();
            }

            // A good's item id is its product id, so the set is found by product id. With a
            // positive balance CouldBePurchased is false, so UpdateStatus turns a NOT_PAID set
            // with no archive into NOT_DOWNLOADED.
            PictureSet set = Content.GetPictureSetByProductID(productID);
            if (set != null)
            {
                set.UpdateStatus();
                if (UIManager.Available)
                {
                    UIManager.Instance.PackageStatusChanged(set);
                }
            }
            UIManager.HidePurchaseDialog(productID);
        }

        private void onMarketPurchaseCancelled(PurchasableVirtualItem item)
        {
            if (UIManager.Available)
            {
                UIManager.Instance.PurchaseCancelled(productIdOf(item));
            }
        }

        private void onUnexpectedStoreError(int errorCode)
        {
            Debug.Log("Store error: " + errorCode);
            if (UIManager.Available)
            {
                UIManager.Instance.PurchaseCancelled();
            }
        }

        private void onRestoreTransactionsFinished(bool success)
        {
            if (success)
            {
                // Runs on any successful restore, without checking which items came back.
                AdsDestroyer.destroyAds();
            }
            if (UIManager.Available)
            {
                // DontRequireReceiver lets the broadcast reach the UIManager object and its
                // children without an error where no script handles it.
                UIManager.Instance.BroadcastMessage("StoreTransactionsRestorationComplete", success, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// Each pack takes the cost event for its own product only.
        /// </summary>
        private void onMarketItemsRefreshFinished(List<MarketItem> items)
        {
            if (UIManager.Available)
            {
                foreach (MarketItem item in items)
                {
                    UIManager.Instance.BroadcastMessage("UpdateCost", item.ProductId, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
