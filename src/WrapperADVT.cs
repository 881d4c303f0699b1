/*
 * Persistent singleton that drives an Android ad wrapper object. Start builds the wrapper with the
 * current activity and sets up a banner using the configured SDK name, position and size type. It
 * sets up an interstitial only when isIntersititalEnable is true.
 */
using UnityEngine;

public class WrapperADVT : MonoBehaviour
{
    static WrapperADVT Instance = null;

    public enum BannerPosition
    {
        BOTTOM,
        TOP,
        RIGHTSIDE,
        LEFTSIDE
    }

    public BannerPosition bannerPosition = BannerPosition.TOP;

    public enum BannerType
    {
        PHONE_BANNER,
        TABLET_BANNER
    }

    public BannerType bannerType = BannerType.PHONE_BANNER;
    public string  bannerSdk     = "mobfox";
    public bool  isIntersititalEnable;
    public string  interstitialSdk = "mobfox";
    private AndroidJavaObject advt ;

   /// <summary>
   /// A later duplicate destroys its own GameObject immediately.
   /// </summary>
   void Awake()
    {
        if(Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        Instance = this;
    }

    void Start()
    {
        advt = new AndroidJavaObject("com.elrenor.sdk_wrapper_unity.WrapperADVT", new object[]
        {
              getCurrentActivity()
        });
        
        initBanner();

        if(isIntersititalEnable)
        {
            initInterstitial();
        }
    }

    void initBanner()
    {
        // The enums are sent as ints (BOTTOM 0, TOP 1, RIGHTSIDE 2, LEFTSIDE 3; PHONE_BANNER 0,
        // TABLET_BANNER 1), so reordering their members changes what is sent.
        advt.Call("initBanner", new object[]
        {
            bannerSdk,
            (int)bannerPosition,
            (int)bannerType
        });
    }

    void initInterstitial()
    {
        advt.Call("initInterstitial", new object[]
        {
            interstitialSdk
        });
    }

    AndroidJavaObject getCurrentActivity()
    {
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        return activity;
    }

}
