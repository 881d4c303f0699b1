/*
 * Sends an MMS through Android Java classes, but only after a GSM module check passes.
 */
using UnityEngine;

public static class MMSSender
{
	public static void SendMMS(string message, string pathToImage)
	{
		// If no module is found, the call does nothing and reports nothing.
		if (isGsmModuleExists())
		{
			using (AndroidJavaClass mmsSender = new AndroidJavaClass("com.mms.mmssender.MMSSender"))
			{
				mmsSender.CallStatic ("sendMMS", AndroidActivity.getCurrentActivity(),message, pathToImage);
			}
		}
	}
	
	public static bool isGsmModuleExists()
	{
		// The using block disposes the Java class wrapper after the call.
		using (AndroidJavaClass gsmChecker = new AndroidJavaClass("com.mms.mmssender.GsmChecker"))
		{
			return gsmChecker.CallStatic<bool>("isGsmModuleExists", AndroidActivity.getCurrentActivity());
		}
	}
}
