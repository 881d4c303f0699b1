/*
 * Persistent singleton that initialises the Vungle SDK once and plays a video on request,
 * reporting the outcome to UIManager. SetupVungleId must be called before Start, because Start
 * passes the stored ids to init. NeedPlayVungleVideo registers a one-shot finish handler and
 * starts a coroutine. If no ad is ready, the coroutine waits five seconds and checks once more,
 * then either plays the ad or reports failure. Music is muted during playback and restored from
 * settings when it ends.
 */
using UnityEngine;

public class VungleHelper : MonoBehaviour
{
    static private string androidAppId = string.Empty;
    static private string iosAppId     = string.Empty;
    private bool isVungleInit;
    private bool isCorutineEnabled;
    public  static VungleHelper Instance = null;

    /// <summary>
    /// A second instance destroys its whole GameObject at once, so only the first survives scene
    /// loads.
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

    public static void SetupVungleId( string androidAppId, string iosAppId )
    {
        VungleHelper.iosAppId     = iosAppId;
        VungleHelper.androidAppId = androidAppId;
    }

    void Start()
    {
        isCorutineEnabled = false;
        InitVungle();    
    }

    static void OnVunglePlaybackFinished( AdFinishedEventArgs vungleArgs )
    {
        // Unsubscribes itself, so each request gets only one callback.
        Vungle.onAdFinishedEvent -= OnVunglePlaybackFinished;
        UIManager.isUserCompleteSeeVideo(vungleArgs.IsCompletedView);
        MusicPlayer.Source.mute = SettingsManager.GetBoolean( SettingsManager.isMusicMuted);
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }


    System.Collections.IEnumerator isVungleAvailable()
    {
        isCorutineEnabled = true;        
        if(!Vungle.isAdvertAvailable())
        {
            yield return new WaitForSeconds(5.0f);
        }

        // Availability is checked once more after the wait, with no further retries.
        PlayVungleVideo(Vungle.isAdvertAvailable());
        isCorutineEnabled = false;
    }

    void InitVungle()
    {
        if(!isVungleInit)
        {
            Vungle.init(androidAppId, iosAppId, "vungleTest");
            isVungleInit = true;
        }
    }

    void PlayVungleVideo( bool isAdvertAvailable)
    {
        if( isAdvertAvailable )
        {
            MusicPlayer.Source.mute = true;
            Vungle.playAd(false, string.Empty,6);
            Debug.Log("CALL VUNGLE");
        }
        else
        {
            Vungle.onAdFinishedEvent -= OnVunglePlaybackFinished;
            UIManager.isUserCompleteSeeVideo(false);
        }
    }

    public void NeedPlayVungleVideo()
    {
        InitVungle();
        // isCorutineEnabled blocks a second request while one is still waiting.
        if(!isCorutineEnabled)
        {
            // Removing the handler before adding it keeps a single subscription across repeated
            // calls.
            Vungle.onAdFinishedEvent -= OnVunglePlaybackFinished;
            Vungle.onAdFinishedEvent += OnVunglePlaybackFinished;
            StartCoroutine(isVungleAvailable());
        }

    }

    public bool isAvailableShow()
    {
        return Vungle.isAdvertAvailable();
    }
}
