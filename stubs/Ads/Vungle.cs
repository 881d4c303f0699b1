// Stand-in for the Vungle video-ads plugin (logs each call): no ad is available and no view completes unless a test says so.
using System;

public class AdFinishedEventArgs
{
	public bool IsCompletedView { get; set; }
}

public static class Vungle
{
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

	public static int PlayCount { get; private set; }
	private static bool adAvailable;

	public static void init(string androidAppId, string iosAppId, string windowsAppId)
	{
		UnityEngine.Debug.Log("Vungle init " + androidAppId + " " + iosAppId + " " + windowsAppId);
	}

	public static bool isAdvertAvailable()
	{
		UnityEngine.Debug.Log("Vungle isAdvertAvailable " + adAvailable);
		return adAvailable;
	}

	public static void playAd(bool incentivized, string user, int orientation)
	{
		PlayCount++;
		UnityEngine.Debug.Log("Vungle playAd " + incentivized + " " + user + " " + orientation);
	}

	// Test hooks: make an ad available, and end the playing ad as watched through or not.
	public static void SetAdAvailable(bool available)
	{
		adAvailable = available;
	}

	public static void FinishAd(bool completedView)
	{
		if (onAdFinishedEvent != null)
			onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = completedView });
	}
}
