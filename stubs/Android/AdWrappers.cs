// Stand-in for the Java ad wrappers (com.galvotro.mmads banner / interstitial, com.elrenor.sdk_wrapper_unity): record the calls, show nothing.
using System.Collections.Generic;

namespace com.galvotro.mmads
{
	public class MMMADVT
	{
		public static readonly List<string> Calls = new List<string>();

		public MMMADVT(object activity, string placementId, int position, int refreshInterval, int bannerType)
		{
			Calls.Add("new " + placementId + " " + position + " " + refreshInterval + " " + bannerType);
		}

		public void showBanner() { Calls.Add("showBanner"); }
		public void destroyBanner() { Calls.Add("destroyBanner"); }
	}

	public class MMMInterstitial
	{
		public static readonly List<string> Calls = new List<string>();

		public MMMInterstitial(string placementId, object activity)
		{
			Calls.Add("new " + placementId);
		}

		public void setupInterstitial() { Calls.Add("setupInterstitial"); }
		public void loadIntertitial() { Calls.Add("loadIntertitial"); }
		public void destroyInterStitial() { Calls.Add("destroyInterStitial"); }
	}
}

namespace com.elrenor.sdk_wrapper_unity
{
	public class WrapperADVT
	{
		public static readonly List<string> Calls = new List<string>();

		public WrapperADVT(object activity)
		{
			Calls.Add("new");
		}

		public void initBanner(string sdk, int position, int bannerType) { Calls.Add("initBanner " + sdk + " " + position + " " + bannerType); }
		public void initInterstitial(string sdk) { Calls.Add("initInterstitial " + sdk); }
	}
}
