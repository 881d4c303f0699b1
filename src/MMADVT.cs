/*
 * Drives Android ad objects through JNI wrappers from a singleton that survives scene loads. On
 * start it builds a banner and an interstitial, each only if its flag is set, and later calls
 * forward show and destroy requests to those Java objects. The banner gets the current activity,
 * placement, position, refresh interval and size as constructor arguments.
 */
using UnityEngine;

class MMADVT : MonoBehaviour
{

    public enum Pos
    {
        Top,
        Bottom
    };

    /// <summary>
    /// Declaration order fixes the int value cast and passed to the Java constructor, so reordering
    /// these members changes what is sent.
    /// </summary>
    public enum BannerType
    {
        BANNER,
        FULL_BANNER,
        LARGE_BANNER,   
        LEADERBOARD,
        MEDIUM_RECTANGLE,
        SMART_BANNER,
    };

    //common var
    public Pos bannerPosition = Pos.Bottom;
    public BannerType bannerType = BannerType.MEDIUM_RECTANGLE;
    public bool showBanner = false;
    public bool isNeedShowInterstitial = false;

    public string placementId = "YOUR_PLACEMENT_ID";
    public string interstitialPlacementId = "YOUR_INTERSTITIAL_PLACEMENT_ID";

    public int bannerRefreshInterval = 10 * 1000;  //10 seconds

    public static MMADVT Instance;

    private AndroidJavaObject advt = null;
    private AndroidJavaObject advtInterstitial = null;

    private bool isCorutineWorked = false;

    void Awake()
    {
        // A later duplicate destroys its whole GameObject at once, so the first instance is the
        // one kept.
        if (Instance != null) DestroyImmediate(this.gameObject);
        else
        {
            DontDestroyOnLoad(this.gameObject);
            Instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (showBanner)
        {
            loadBanner();
        }
        if (isNeedShowInterstitial)
        {
            setupInterStitial();
        }
    }


    private void setupInterStitial()
    {
        advtInterstitial = new AndroidJavaObject("com.galvotro.mmads.MMMInterstitial", interstitialPlacementId, getCurrentActivity());
        advtInterstitial.Call("setupInterstitial");
    }

    public void showInterstitial()
    {
        if (isNeedShowInterstitial)
        {
            advtInterstitial.Call("loadIntertitial");
        }
    }

    public void destroyBanner()
    {
        // The flag is cleared first, so it records the request even when no banner was ever
        // created.
        showBanner = false;
        if (advt != null)
        {
            advt.Call("destroyBanner");
        }
    }

    public void destroyInterStitial()
    {
        isNeedShowInterstitial = false;
        if (advtInterstitial != null)
        {
            advtInterstitial.Call("destroyInterStitial");
        }
    }

    private void loadBanner()
    {
        advt = new AndroidJavaObject("com.galvotro.mmads.MMMADVT", getCurrentActivity(), placementId, (int)bannerPosition, bannerRefreshInterval, (int)bannerType);
        advt.Call("showBanner");
    }

    private static AndroidJavaObject getCurrentActivity()
    {
        // The activity is looked up afresh on each call through UnityPlayer's static
        // currentActivity field.
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

        return activity;
    }

}
