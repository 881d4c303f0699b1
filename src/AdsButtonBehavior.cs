/*
 * Manages the no-ads button. On Start, if ads are enabled, AdsDestroyer removes the ads and this
 * button once the no-ads item is owned; otherwise the button is removed at once. DisableAds starts
 * buying the no-ads item. It goes through the UI purchase prompt when content has a trading item
 * for it, or straight to the store handler.
 */
using Soomla.Store;
using DLC;
using DLC.Purchases;
using UnityEngine;

/// <summary>
/// Script for the button that starts the purchase which removes the ads.
/// </summary>
public class AdsButtonBehavior : MonoBehaviour
{
    public static bool isAdsEnabled = false;

    [SerializeField]
    private GameObject AdsButton;

    public static AdsButtonBehavior Instance = null;

    void Awake()
    {
        // AdsDestroyer reaches the button through this static; the newest Awake replaces any
        // earlier instance.
        Instance = this;
    }

    void Start()
    {
        if (isAdsEnabled)
        {
            AdsDestroyer.destroyAds();
        }
        else
        {
            DestroyNoAds();
        }
    }

    public void DestroyNoAds()
    {
        if (AdsButton != null)
        {
            NGUITools.DestroyImmediate(AdsButton);
            // Rebuilds the grid layout so the remaining buttons close the gap.
            GetComponent<UIGrid>().repositionNow = true;
        }
    }

    public void DisableAds()
    {
      TradingItem item = Content.GetTradingItemByItemID(GoodOldPuzzlesStore.NO_ADS.ItemId);
	  if(item!=null)
		{
			UIManager.Instance.PurchaseRequired(item);
		}
		else
		{
			StoreEventHandler.StartPurchase(GoodOldPuzzlesStore.NO_ADS.ItemId);
		}
    }
}
