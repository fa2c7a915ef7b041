/*
 * Platform contract for loading custom native template ads; results arrive through the loaded and
 * failed events, not as a return value.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    interface IAdLoaderClient
    {
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Raised when ad failed to load
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Starts loading of an ad
        void LoadAd(AdRequest request);

    }
}
