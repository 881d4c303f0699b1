/*
 * Button handlers that broadcast SettingsHide or ToggleSettingsWindow to every component under
 * UIManager; no receiver is required.
 */
using UnityEngine;

public class SettingsWindowControlBehaviour:MonoBehaviour
{
    public void SettingCloseButtonClicked()
    {
        UIManager.Instance.BroadcastMessage("SettingsHide", SendMessageOptions.DontRequireReceiver);
    }

    public void SettingsWindowToggleState()
    {
        UIManager.Instance.BroadcastMessage("ToggleSettingsWindow", SendMessageOptions.DontRequireReceiver);
    }
}
