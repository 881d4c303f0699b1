/*
 * Shows or hides the settings window through widget alpha, records visibility in _visible, and
 * switches the back-button state to match.
 */
using UnityEngine;

public class SettingsHolderBehaviour: MonoBehaviour
{
    private UIWidget widget;
    private bool _visible = false;
    void Awake()
    {
        widget = GetComponent<UIWidget>();
    }

    public void SettingsShow()
    {
        widget.alpha = 1;
        _visible = true;
        BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.CLOSE_UI_BOX);
    }

    public void SettingsHide()
    {
        widget.alpha = 0;
        _visible = false;        
        // Hiding restores the back button's reserve state instead of setting a fixed state.
        BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;
    }

    public void ToggleSettingsWindow()
    {
        if(_visible)
        {
            SettingsHide();
        }
        else
        {
            SettingsShow();
        }
    }
}
