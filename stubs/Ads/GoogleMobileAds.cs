// Stand-in for the Google Mobile Ads plugin types the project's GoogleMobileAds scripts use; no ads are served.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public List<string> TestDevices = new List<string>();
		public HashSet<string> Keywords = new HashSet<string>();
		public DateTime? Birthday;
		public Gender? Gender;
		public bool? TagForChildDirectedTreatment;
		public Dictionary<string, string> Extras = new Dictionary<string, string>();
	}

	/// <summary>
	/// Empty here; the plugin's AdSize has a width, a height and ready sizes such as Banner.
	/// </summary>
	public class AdSize
	{
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}
}

namespace GoogleMobileAds.iOS
{
	// The native bridge: each call is recorded in Calls and logged; request handles count up from 1.
	public static class Externs
	{
		public static readonly List<string> Calls = new List<string>();
		private static int lastRequest;

		private static void Record(string call) { Calls.Add(call); UnityEngine.Debug.Log("Externs " + call); }

		public static IntPtr GADUCreateRequest()
		{
			Record("GADUCreateRequest");
			// A counter, not a pointer: the plugin's extern creates a native request in its iOS
			// library.
			return new IntPtr(++lastRequest);
		}

		public static void GADUAddKeyword(IntPtr request, string keyword) { Record("GADUAddKeyword " + keyword); }
		public static void GADUAddTestDevice(IntPtr request, string deviceId) { Record("GADUAddTestDevice " + deviceId); }
		public static void GADUSetBirthday(IntPtr request, int year, int month, int day) { Record("GADUSetBirthday " + year + "-" + month + "-" + day); }
		public static void GADUSetGender(IntPtr request, int genderCode) { Record("GADUSetGender " + genderCode); }
		public static void GADUTagForChildDirectedTreatment(IntPtr request, bool childDirectedTreatment) { Record("GADUTagForChildDirectedTreatment " + childDirectedTreatment); }
		public static void GADUSetExtra(IntPtr request, string key, string value) { Record("GADUSetExtra " + key + "=" + value); }
		public static void GADUSetRequestAgent(IntPtr request, string requestAgent) { Record("GADUSetRequestAgent " + requestAgent); }
	}
}
