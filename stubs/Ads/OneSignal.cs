// Stand-in for the OneSignal push-notification plugin: records and logs the Init call; no notifications arrive.
using System.Collections.Generic;

/// <summary>
/// Each Init overwrites the three stored arguments and increments InitCount; nothing here invokes
/// Handler.
/// </summary>
public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static string AppId { get; private set; }
	public static string GoogleProjectNumber { get; private set; }
	public static NotificationReceived Handler { get; private set; }
	public static int InitCount { get; private set; }

	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate)
	{
		AppId = appId;
		GoogleProjectNumber = googleProjectNumber;
		Handler = inNotificationDelegate;
		InitCount++;
		UnityEngine.Debug.Log("OneSignal Init " + appId + " " + googleProjectNumber);
	}
}
