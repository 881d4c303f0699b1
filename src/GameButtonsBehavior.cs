/*
 * Shows the new-game, continue, unlock and restart buttons and the rotation slider according to a
 * picture status, and passes their clicks on to UIManager. UpdateGameButtonsStatus stores the
 * status in currentStatus and sets a fixed layout for it. The slider listener added in Start reads
 * that same field whenever the slider changes. For STARTED it swaps New against Continue, and for
 * COMPLETED New against Restart, depending on RotationSlider.IsEqualWithSaved; for any other
 * status a slider move changes nothing. ContinueGame also reads currentStatus, and RestartGame
 * goes through ContinueGame before setting a global flag.
 */
using DLC;
using UnityEngine;

public class GameButtonsBehavior : MonoBehaviour
{
    public RotationSlider RotationSlider;

    [SerializeField] private GameObject NewGameButton;
    [SerializeField] private GameObject ContinueGameButton;
    [SerializeField] private GameObject UnlockGameButton;
    [SerializeField] private GameObject RestartButton;

    // Use this for initialization
    private void Start()
    {
        // The lambda reads the currentStatus field each time it runs rather than a copy taken
        // here, so a later UpdateGameButtonsStatus call changes what a slider move does.
        RotationSlider.AddChangeListener(() =>
        {
            if (currentStatus == PictureStatusState.STARTED)
            {
                if (RotationSlider.IsEqualWithSaved)
                {
                    NewGameButton.SetActive(false);
                    ContinueGameButton.SetActive(true);
                }
                else
                {
                    NewGameButton.SetActive(true);
                    ContinueGameButton.SetActive(false);
                }
            }
            else if (currentStatus == PictureStatusState.COMPLETED)
            {
                if (RotationSlider.IsEqualWithSaved)
                {
                    NewGameButton.SetActive(false);
                    RestartButton.SetActive(true);
                }
                else
                {
                    NewGameButton.SetActive(true);
                    RestartButton.SetActive(false);
                }
            }
        });
    }


    public void StartNewGame()
    {
        UIManager.Instance.StartGame(true);
    }


    public void ContinueGame()
    {
        // Only STARTED together with this one FeatureManager version opens a dialog; every other
        // status or version, COMPLETED and RESTARTED included, resumes directly with
        // needStartNewGame false.
        if (currentStatus == PictureStatusState.STARTED && FeatureManager.CurrentPuzzlesVersion == FeatureManager.AVAILABLE_VERSIONS.YOUR_JIGSAW_PUZZLES_ANDROID)
            UIManager.Instance.CreateDialogBox();
        else
            UIManager.Instance.StartGame(needStartNewGame: false);
    }

    public void RestartGame()
    {
        // With COMPLETED, ContinueGame always calls StartGame with false, and the flag is set only
        // after that call returns.
        ContinueGame();
        GameState.isStartedNewGame = true;
    }

    public void UnlockPicture()
    {
        UIManager.Instance.PurchaseRequired();
    }
    
    private PictureStatusState currentStatus;

    public void UpdateGameButtonsStatus(PictureStatusState currentStatus)
    {
        this.currentStatus = currentStatus;
        // RESTARTED reuses the STARTED layout and UNDEFINED the DEFAULT one. The slider listener
        // still acts only on STARTED and COMPLETED, so with RESTARTED a slider move leaves the
        // buttons as they are.
        switch (currentStatus)
        {
            case PictureStatusState.DEFAULT:
                DefaultButtonsState();
        break;
    case PictureStatusState.LOCKED:
        LockedButtonState();
    break;
    case PictureStatusState.UNDEFINED:
        DefaultButtonsState();
    break;
    case PictureStatusState.RESTARTED:
        StartedButonsState();
    break;
    case PictureStatusState.STARTED:
        StartedButonsState();
    break;
    case PictureStatusState.COMPLETED:
        CompletedButtonsState();
    break;
    default:
        break;
        }
    }

    private void ChangeButtonAnchor(GameObject button, float lefRelativePosition, float leftAbsolutePosition)
    {
        var widget = button.GetComponent<UIWidget>();

        widget.leftAnchor.Set(lefRelativePosition, leftAbsolutePosition);
        widget.ResetAndUpdateAnchors();
    }

    /// <summary>
    /// Each layout method sets all five objects, so nothing shown for the previous status stays
    /// visible.
    /// </summary>
    private void DefaultButtonsState()
    {
        NewGameButton.SetActive(true);
        RotationSlider.gameObject.SetActive(true);
        ContinueGameButton.SetActive(false);
        UnlockGameButton.SetActive(false);
        RestartButton.SetActive(false);
    }

    private void LockedButtonState()
    {
        NewGameButton.SetActive(false);
        RotationSlider.gameObject.SetActive(false);
        ContinueGameButton.SetActive(false);
        UnlockGameButton.SetActive(true);
        RestartButton.SetActive(false);
    }

    private void StartedButonsState()
    {
        NewGameButton.SetActive(false);
        RotationSlider.gameObject.SetActive(true);
        ContinueGameButton.SetActive(true);
        UnlockGameButton.SetActive(false);
        RestartButton.SetActive(false);
    }

    private void CompletedButtonsState()
    {
        NewGameButton.SetActive(false);
        RotationSlider.gameObject.SetActive(true);
        ContinueGameButton.SetActive(false);
        UnlockGameButton.SetActive(false);
        RestartButton.SetActive(true);
    }
}
