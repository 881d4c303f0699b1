using UnityEngine;

/// <summary>
/// The refreshing ad banner of the package menu, through the Java banner plugin.
/// </summary>
public static class AndroidBannerUpdater
{
    private static AndroidJavaObject _banner;

    /// <summary>
    /// Starts the banner once, unless there is no ad network or no-ads was bought.
    /// </summary>
    public static void StartShowingBanners()
    {
        NiceADVT settings = NiceADVT.Instance;
        if (settings == null || _banner != null || AdsDestroyer.isNoAdsPurchased())
        {
            return;
        }
        _banner = new AndroidJavaObject("com.galvotro.mmads.MMMADVT", AndroidActivity.getCurrentActivity(), settings.placementId,
            settings.bannerPosition, settings.bannerRefreshInterval, settings.bannerType);
        _banner.Call("showBanner");
    }

    public static void DestroyBannerUpdater()
    {
        if (_banner != null)
        {
            _banner.Call("destroyBanner");
            _banner = null;
        }
    }
}
