/*
 * Handles the home button. If the quit-dialog feature is on and the puzzle is unfinished, it shows
 * a dialog: the custom one when present and wanting its banner, else Puzzle's. Otherwise it shows
 * and destroys an AdMob interstitial unless no-ads is owned, then loads the previous scene.
 * CongratulationFinished starts the star blink and broadcasts Collapse.
 */
using UnityEngine;

/// <summary>
/// Script for the home button.
/// </summary>
public class HomeBehavior : MonoBehaviour
{
    [SerializeField]
    private StarsContainerBehaviour starsContainer;
    [SerializeField]
    private CustomDialogBox customDialog;
    public void GoHome()
    {

        if (FeatureManager.IsShowQuitDialog() && !SaveGameManager.state.completed)
        {
            showDialogBox();
        }
        else
        {
            if (FeatureManager.UsedFeature.ContainsKey(FeatureManager.AVAILABLE_SDK.ADMOB) && !AdsDestroyer.isNoAdsPurchased())
            {
                ManagerAdMob.ShowInterstitial();
                ManagerAdMob.DestroyInterstitial();
            }
            StartCoroutine(GoHomeHelper.LoadPreviousScene());
        }
    }

    public void CongratulationFinished()
    {
        starsContainer.BlinkStart();
        AssemblePageUIManager.instance.gameObject.BroadcastMessage("Collapse", SendMessageOptions.DontRequireReceiver);
    }

    void showDialogBox()
    {
        if (customDialog != null && customDialog.NeedShowBanner)
        {
            customDialog.ShowDialogBox();
        }
        else
        {
            Puzzle.Instance.ShowQuitDialog();
        }
    }

}
