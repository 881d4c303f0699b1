// Stand-in for the com.mms.mmssender Java plugin: the device's MMS sender (records and logs each message) and its GSM module check.
using System;
using System.Collections.Generic;

namespace com.mms.mmssender
{
	public class MMSSender
	{
		public static readonly List<KeyValuePair<string, string>> Sent = new List<KeyValuePair<string, string>>();

		public static void sendMMS(object activity, string message, string pathToImage)
		{
			Sent.Add(new KeyValuePair<string, string>(message, pathToImage));
			UnityEngine.Debug.Log("MMSSender sendMMS " + message + " " + pathToImage);
		}
	}

	public class GsmChecker
	{
		// The device setting: env PUZZLES_GSM "0" or "false" means no GSM module; by default there is one.
		public static bool ModuleExists = !(Environment.GetEnvironmentVariable("PUZZLES_GSM") == "0"
			|| string.Equals(Environment.GetEnvironmentVariable("PUZZLES_GSM"), "false", StringComparison.OrdinalIgnoreCase));

		public static bool isGsmModuleExists(object activity)
		{
			return ModuleExists;
		}
	}
}
