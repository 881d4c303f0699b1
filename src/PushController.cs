using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton that starts OneSignal push notifications.
/// </summary>
public class PushController : MonoBehaviour
{
    private static PushController Instance = null;
    private static string AppId = string.Empty;
    private static string googleProjectNumber = string.Empty;

    /// <summary>
    /// Must be called before this component's Start, because OneSignal.Init reads these values only
    /// once.
    /// </summary>
    public static void SetupOneSignalId(string AppId, string googleProjectNumber) {
        PushController.AppId = AppId;
        PushController.googleProjectNumber = googleProjectNumber;
    }

    void Awake()
    {
        // A duplicate created by reloading the scene destroys itself, so Init runs only once.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Call OneSignal.Init when you want to be prompted to allow notifications
        OneSignal.Init(AppId, googleProjectNumber, HandleNotification);
    }

    // Gets called when the player opens the notification.
    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
