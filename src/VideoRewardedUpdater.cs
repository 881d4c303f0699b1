using UnityEngine;

/// <summary>
/// Plays the rewarded video for an offer; the outcome reaches UIManager.isUserCompleteSeeVideo.
/// </summary>
public class VideoRewardedUpdater : MonoBehaviour
{
    public static VideoRewardedUpdater Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void changeVideo()
    {
        if (VungleHelper.Instance != null)
        {
            VungleHelper.Instance.NeedPlayVungleVideo();
        }
        else
        {
            UIManager.isUserCompleteSeeVideo(false);
        }
    }
}
