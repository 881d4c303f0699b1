/*
 * Removes ads once the no-ads item is owned. That requires a nonzero store balance, converted to a
 * boolean. It then tears down the banner updater and interstitial, but only while the NiceADVT
 * instance exists, and removes the no-ads button.
 */
using UnityEngine;
using Soomla.Store;
using DLC.Purchases;
using DLC;

public static class AdsDestroyer
{
    private static void DestroyNoAdsButton()
    {
        if (AdsButtonBehavior.Instance != null)
        {
            AdsButtonBehavior.Instance.DestroyNoAds();
        }
    }

    public static bool isNoAdsPurchased()
    {
        return System.Convert.ToBoolean(StoreInventory.GetItemBalance(GoodOldPuzzlesStore.NO_ADS.ItemId));
    }
    
    public static void destroyAds()
    {
        if (isNoAdsPurchased())
        {
            if (NiceADVT.Instance != null)
            {
                AndroidBannerUpdater.DestroyBannerUpdater();
                ManagerAdMob.DestroyInterstitial();
            }

            DestroyNoAdsButton();
        }
    }
}
