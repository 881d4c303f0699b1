// Stand-in for the AppsFlyer attribution plugin: keeps the dev key and gives this install an id; logs each call.
using System;

public static class AppsFlyer
{
	public static string DevKey { get; private set; }
	private static string installId;

	public static void setAppsFlyerKey(string key)
	{
		DevKey = key;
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
