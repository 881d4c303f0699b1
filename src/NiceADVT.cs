using UnityEngine;

/// <summary>
/// The ad network's settings object; while it exists the menu shows banners and the puzzle an
/// interstitial on leaving. One instance is kept across scene loads.
/// </summary>
public class NiceADVT : MonoBehaviour
{
    public static NiceADVT Instance;

    public string placementId = "YOUR_PLACEMENT_ID";
    public string interstitialPlacementId = "YOUR_INTERSTITIAL_PLACEMENT_ID";
    /// <summary>
    /// Ordinals of MMADVT.Pos and MMADVT.BannerType, as the Java banner takes them.
    /// </summary>
    public int bannerPosition = (int)MMADVT.Pos.Bottom;
    public int bannerType = (int)MMADVT.BannerType.SMART_BANNER;
    /// <summary>
    /// Milliseconds between banner refreshes, as the Java banner takes it.
    /// </summary>
    public int bannerRefreshInterval = 30 * 1000;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
            // The ads go with the ad network object.
            AndroidBannerUpdater.DestroyBannerUpdater();
            ManagerAdMob.DestroyInterstitial();
        }
    }
}
