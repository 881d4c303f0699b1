using UnityEngine;

/// <summary>
/// The ad banner of the congratulations popup. ShowBanner switches the feature on; a banner is
/// then shown in place of the stars unless no-ads was bought.
/// </summary>
public class BannerCongratulationsBehaviour : MonoBehaviour
{
    public static bool ShowBanner = false;

    public bool NeedShowBanner
    {
        get { return ShowBanner && !AdsDestroyer.isNoAdsPurchased(); }
    }
}
