/*
 * Stand-in for the mobile ads library's banner API. The ad service is not rebuilt: LoadAd only logs
 * the request, and no ad is shown.
 */
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// LoadAd only logs the unit, size and position; unlike the real library, it never requests an
    /// ad.
    /// </summary>
    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdSize adSize;
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.adSize = adSize;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            UnityEngine.Debug.Log("Banner ad requested: unit " + adUnitId + ", size " + adSize + ", position " + position);
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

        private readonly string name;

        private AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
