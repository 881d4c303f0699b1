/*
 * Sets up the build's features once for the whole app. The first FeatureManager to wake becomes
 * the lasting shared instance and copies its inspector version into the static one. It picks the
 * matching sharing texts and then rebuilds the static SDK table: each SDK is wrapped in an
 * ExternalSDKFeature with its setup delegate, and only the ones that report active are started and
 * recorded.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The build's feature set: which game version this is, and which outside SDKs it uses. An SDK is
/// used when the object carrying its component is assigned; its ids are handed over before it
/// starts.
/// </summary>
public class FeatureManager : MonoBehaviour
{
    public enum AVAILABLE_VERSIONS
    {
        DEFAULT_ANDROID,
        YOUR_JIGSAW_PUZZLES_ANDROID
    }

    public enum AVAILABLE_SDK
    {
        ADMOB,
        VUNGLE,
        ONESIGNAL
    }

    /// <summary>
    /// Set by the surviving instance in Awake and cleared only by that same instance in OnDestroy.
    /// </summary>
    public static FeatureManager sharedInstance;
    public static AVAILABLE_VERSIONS CurrentPuzzlesVersion = AVAILABLE_VERSIONS.DEFAULT_ANDROID;
    /// <summary>
    /// Static, so it outlives scene loads; it is rebuilt only when an instance survives Awake.
    /// </summary>
    public static Dictionary<AVAILABLE_SDK, IFeature> UsedFeature = new Dictionary<AVAILABLE_SDK, IFeature>();

    public AVAILABLE_VERSIONS version = AVAILABLE_VERSIONS.DEFAULT_ANDROID;
    public bool showHeart;
    public bool showQuitDialog = true;

    public GameObject adMobStorage;
    public GameObject vungleStorage;
    public GameObject oneSignalStorage;
    public string vungleAndroidAppId = string.Empty;
    public string vungleIosAppId = string.Empty;
    public string oneSignalAppId = string.Empty;
    public string googleProjectNumber = string.Empty;

    private void Awake()
    {
        // A later duplicate leaves before touching any static, so the first instance's version and
        // SDK table stay as they are.
        if (sharedInstance != null && sharedInstance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        sharedInstance = this;
        CurrentPuzzlesVersion = version;
        if (version == AVAILABLE_VERSIONS.YOUR_JIGSAW_PUZZLES_ANDROID)
        {
            SharingButtonBehavior.SetupYourPuzzlesText();
        }
        else
        {
            SharingButtonBehavior.SetupGooldOldPuzzlesText();
        }

        // Clearing first keeps entries from an earlier instance from lingering alongside the new
        // ones.
        UsedFeature.Clear();
        AddFeature(AVAILABLE_SDK.ADMOB, adMobStorage, delegate { AdsButtonBehavior.isAdsEnabled = true; });
        AddFeature(AVAILABLE_SDK.VUNGLE, vungleStorage, delegate { VungleHelper.SetupVungleId(vungleAndroidAppId, vungleIosAppId); });
        AddFeature(AVAILABLE_SDK.ONESIGNAL, oneSignalStorage, delegate { PushController.SetupOneSignalId(oneSignalAppId, googleProjectNumber); });
    }

    private void OnDestroy()
    {
        if (sharedInstance == this)
        {
            sharedInstance = null;
        }
    }

    private void AddFeature(AVAILABLE_SDK sdk, GameObject storage, InitFunc init)
    {
        ExternalSDKFeature feature = new ExternalSDKFeature();
        feature.SdKStorage = storage;
        // The delegate is handed over before Init, so the SDK's ids are set when it starts.
        feature.InitDelegate(init);
        if (feature.IsActive)
        {
            feature.Init();
            // An inactive feature is dropped, so UsedFeature has no key for that SDK; the indexer
            // replaces any entry already under the key.
            UsedFeature[sdk] = feature;
        }
    }

    public static bool IsShowQuitDialog()
    {
        // With no instance this returns false, even though the field defaults to true.
        return sharedInstance != null && sharedInstance.showQuitDialog;
    }
}
