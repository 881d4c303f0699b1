/*
 * Internal contract for a platform banner implementation: create the view for a unit id, size and
 * position, load a request, then show, hide or destroy it, while events report the ad's lifecycle.
 */
using GoogleMobileAds.Api;

using System;

namespace GoogleMobileAds.Common
{
    internal interface IBannerClient
    {
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;


        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the banner view on the screen.
        /// </summary>
        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
