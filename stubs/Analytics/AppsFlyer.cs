// Stand-in for the AppsFlyer attribution plugin: gives this install an id; logs each call.
using System;

public static class AppsFlyer
{
	private static string installId;

	public static void setAppsFlyerKey(string key)
	{
		UnityEngine.Debug.Log("AppsFlyer setAppsFlyerKey " + key);
	}

	public static string getAppsFlyerId()
	{
		if (installId == null)
			installId = Guid.NewGuid().ToString("N");
		UnityEngine.Debug.Log("AppsFlyer getAppsFlyerId " + installId);
		return installId;
	}
}
