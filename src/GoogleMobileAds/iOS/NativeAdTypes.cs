/*
 * Flags for iOS ad loading, each allowing one kind of native ad to be requested.
 */
namespace GoogleMobileAds.iOS
{
    public struct NativeAdTypes
    {
        // Flag to indicate whether an AdLoader accepts requests for custom native template ads.
        public bool CustomTemplateAd;

        // Flag to indicate whether an AdLoader accepts requests for AppInstall ads.
        public bool AppInstallAd;

        // Flag to indicate whether an AdLoader accepts requests for content ads.
        public bool ContentAd;
    }
}
