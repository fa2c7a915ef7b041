/*
 * Platform contract behind banner ads. It covers creating the view from an ad unit id, a size and
 * a screen position, and requesting an ad. It also covers showing, hiding and destroying the view.
 * Events report each stage of the banner's life.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Internal, so only this plugin assembly can implement or call it.
    /// </summary>
    internal interface IBannerClient
    {
        // Raised when BannerAd request was received
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when BannerAd request failed to load
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when banner is clicked
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when closed
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when minimized
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a BannerView based on banner type
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Requests a banner ad
        void LoadAd(AdRequest request);

        // Show the BannerView
        void ShowBannerView();

        // Hides BannerView
        void HideBannerView();

        // Destroys DFP BannerView
        void DestroyBannerView();
    }
}
