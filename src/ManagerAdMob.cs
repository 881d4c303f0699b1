/*
 * Keeps one Java interstitial object, created on the first show and reused for later shows until
 * DestroyInterstitial releases it, which NiceADVT.OnDestroy calls.
 */
using UnityEngine;

/// <summary>
/// The full-screen ad shown on leaving a puzzle, through the Java interstitial plugin.
/// </summary>
public static class ManagerAdMob
{
    private static AndroidJavaObject _interstitial;

    public static void ShowInterstitial()
    {
        // No ad settings object or a no-ads purchase means nothing is created or loaded.
        if (NiceADVT.Instance == null || AdsDestroyer.isNoAdsPurchased())
        {
            return;
        }
        if (_interstitial == null)
        {
            _interstitial = new AndroidJavaObject("com.galvotro.mmads.MMMInterstitial", NiceADVT.Instance.interstitialPlacementId,
                AndroidActivity.getCurrentActivity());
            _interstitial.Call("setupInterstitial");
        }
        // Each call asks the plugin to load again, including on the first.
        _interstitial.Call("loadIntertitial");
    }

    public static void DestroyInterstitial()
    {
        if (_interstitial != null)
        {
            _interstitial.Call("destroyInterStitial");
            _interstitial = null;
        }
    }
}
