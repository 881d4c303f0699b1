using DialogBox;
using UnityEngine;

/// <summary>
/// What the device back key does now (CurrentState) and what it did before the last change
/// (ReserveState), which a closing dialog or box restores. One instance, kept across scenes, polls
/// the key and acts by the state.
/// </summary>
public class BackButtonHelper : MonoBehaviour
{
    public enum BACK_BUTTON_STATE
    {
        EXIT,
        EXIT_FROM_PACKAGE,
        ClOSE_DIALOGBOX,
        CLOSE_UI_BOX,
        CLOSE_INTERCEPTOR_PANEL,
        OPEN_QUIT_DIALOG,
        CLOSE_QUIT_DIALOG,
        LOAD_PREVIOUSSCENE
    }

    public static BACK_BUTTON_STATE CurrentState = BACK_BUTTON_STATE.EXIT;
    public static BACK_BUTTON_STATE ReserveState = BACK_BUTTON_STATE.EXIT;
    private static BackButtonHelper _instance;

    /// <summary>
    /// Keeps the state being left as the reserve, unless it is set again.
    /// </summary>
    public static void SetCurrentState(BACK_BUTTON_STATE state)
    {
        if (state != CurrentState)
        {
            ReserveState = CurrentState;
        }
        CurrentState = state;
    }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        _instance = this;
        // The game starts on the package list, where Back quits.
        CurrentState = ReserveState = BACK_BUTTON_STATE.EXIT;
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackPressed();
        }
    }

    private void BackPressed()
    {
        switch (CurrentState)
        {
            case BACK_BUTTON_STATE.EXIT:
                Application.Quit();
                break;
            case BACK_BUTTON_STATE.EXIT_FROM_PACKAGE:
                if (UIManager.Available)
                {
                    // The same as the page's Back button.
                    UIManager.Instance.GetComponentInChildren<BackButtonBehavior>(true).Click();
                }
                else
                {
                    // Outside the menu the package is left from the puzzle, as by its home button.
                    HomeBehavior home = FindObjectOfType<HomeBehavior>();
                    if (home != null)
                        home.GoHome();
                    else
                        StartCoroutine(GoHomeHelper.LoadPreviousScene());
                }
                break;
            case BACK_BUTTON_STATE.ClOSE_DIALOGBOX:
                DialogBoxMorph dialog = FindObjectOfType<DialogBoxMorph>();
                if (dialog != null)
                    dialog.OnOverlayButton();
                else
                    CurrentState = ReserveState;
                break;
            case BACK_BUTTON_STATE.CLOSE_UI_BOX:
                if (UIManager.Available)
                    UIManager.Instance.BroadcastMessage("SettingsHide", SendMessageOptions.DontRequireReceiver);
                else
                    CurrentState = ReserveState;
                break;
            case BACK_BUTTON_STATE.CLOSE_INTERCEPTOR_PANEL:
                if (UIManager.Available)
                    UIManager.Instance.CloseInterceptorsPanel();
                else
                    CurrentState = ReserveState;
                break;
            case BACK_BUTTON_STATE.OPEN_QUIT_DIALOG:
                if (Puzzle.Instance != null)
                    Puzzle.Instance.ShowQuitDialog();
                else
                    GeneratorBehaviour.CreateQuitDialog();
                break;
            case BACK_BUTTON_STATE.CLOSE_QUIT_DIALOG:
                QuitConfirmationDialog quitDialog = FindObjectOfType<QuitConfirmationDialog>();
                if (quitDialog != null)
                    quitDialog.NoButtonClicked();
                else
                    CurrentState = BACK_BUTTON_STATE.OPEN_QUIT_DIALOG;
                break;
            case BACK_BUTTON_STATE.LOAD_PREVIOUSSCENE:
                StartCoroutine(GoHomeHelper.LoadPreviousScene());
                break;
        }
    }
}
