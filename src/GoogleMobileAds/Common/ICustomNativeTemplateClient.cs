/*
 * Platform contract for reading a loaded custom native template ad. Assets are looked up by name,
 * either as text or as raw image bytes, and clicks and impressions are reported back by the app.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Internal, visible only within this plugin assembly.
    /// </summary>
    internal interface ICustomNativeTemplateClient
    {
        // Gets template id
        string GetTemplateId();

        // Gets image byte array for specified key.
        byte[] GetImageByteArray(string key);

        // Gets names for assets available in native custom template ad.
        List<string> GetAvailableAssetNames();

        // Get string value for specified key.
        string GetText(string key);

        // Performs click for specified asset id.
        void PerformClick(string assetName);

        // Records native custom template ad impression.
        void RecordImpression();
    }
}
