using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Converts a physical drag distance into pixels so drags feel the same on screens of different
/// density.
/// </summary>
public class PhysicalDragThreshold : MonoBehaviour {

    const float inchToCm = 2.54f;
    [SerializeField]
    private EventSystem eventSystem;
    [SerializeField]
    private float dragThresholdCM = 0.5f;

    // Use this for initialization
    void Start () {
        if (eventSystem == null)
        {
            eventSystem = GetComponent<EventSystem>();
        }
        SetDragThreshold();
    }

    // Set Drag Threshold based off of Screen DPI and the Threshold in CM
    private void SetDragThreshold()
    {
        if (eventSystem != null)
        {
            // For example, 0.5 cm at 320 dpi gives 0.5 * 320 / 2.54 ≈ 62 px. Screen.dpi can be 0
            // when the platform does not report it, which makes the threshold 0.
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }
}
