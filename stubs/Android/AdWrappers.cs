// Stand-in for the Java ad wrappers (com.galvotro.mmads banner / interstitial, com.elrenor.sdk_wrapper_unity): record and log the calls, show nothing.
using System.Collections.Generic;

namespace com.galvotro.mmads
{
	public class MMMADVT
	{
		public static readonly List<string> Calls = new List<string>();
		private static void Record(string call) { Calls.Add(call); UnityEngine.Debug.Log("MMMADVT " + call); }

		public MMMADVT(object activity, string placementId, int position, int refreshInterval, int bannerType)
		{
			Record("new " + placementId + " " + position + " " + refreshInterval + " " + bannerType);
		}

		public void showBanner() { Record("showBanner"); }
		public void destroyBanner() { Record("destroyBanner"); }
	}

	public class MMMInterstitial
	{
		public static readonly List<string> Calls = new List<string>();
		private static void Record(string call) { Calls.Add(call); UnityEngine.Debug.Log("MMMInterstitial " + call); }

		public MMMInterstitial(string placementId, object activity)
		{
			Record("new " + placementId);
		}

		public void setupInterstitial() { Record("setupInterstitial"); }
		public void loadIntertitial() { Record("loadIntertitial"); }
		public void destroyInterStitial() { Record("destroyInterStitial"); }
	}
}

namespace com.elrenor.sdk_wrapper_unity
{
	public class WrapperADVT
	{
		public static readonly List<string> Calls = new List<string>();
		private static void Record(string call) { Calls.Add(call); UnityEngine.Debug.Log("WrapperADVT " + call); }

		public WrapperADVT(object activity)
		{
			Record("new");
		}

		public void initBanner(string sdk, int position, int bannerType) { Record("initBanner " + sdk + " " + position + " " + bannerType); }
		public void initInterstitial(string sdk) { Record("initInterstitial " + sdk); }
	}
}
