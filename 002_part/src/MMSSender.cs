using UnityEngine;

public static class MMSSender
{
	public static void SendMMS(string message, string pathToImage)
	{
		// Without a mobile network module the message is dropped silently, and the caller gets no
		// error.
		if (isGsmModuleExists())
		{
			using (AndroidJavaClass unity3D = new AndroidJavaClass("com.mms.mmssender.MMSSender"))
			{
				unity3D.CallStatic ("sendMMS", AndroidActivity.getCurrentActivity(),message, pathToImage);
			}
		}
	}
	
	public static bool isGsmModuleExists()
	{
		using (AndroidJavaClass unity3D = new AndroidJavaClass("com.mms.mmssender.GsmChecker"))
		{
			return unity3D.CallStatic<bool>("isGsmModuleExists", AndroidActivity.getCurrentActivity());
		}
	}
}
