/*
 * For users on the Free license, requests a smart banner ad at the top of the screen and sizes a
 * background image strip behind it. For any other license type, the image is hidden.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class Banner : MonoBehaviour {

    public Image BackgroundImage;

    public void Start()
    {
       if(MonoSingleton<LicenseManager>.Instance.LicenseType.Equals(LicenseType.Free))
       {
           RequestBanner();

           BackgroundImage.enabled = true;
           // The 50-unit height is scaled by the DPI multiplier. For example, a multiplier of 2
           // gives a 100-unit strip, which is then moved down by 50, half its height.
           var height = 50f*TopPanelFreeResizer.CalculateDPIMulipler();
           BackgroundImage.rectTransform.sizeDelta = new Vector2(BackgroundImage.rectTransform.sizeDelta.x, height);
           BackgroundImage.rectTransform.anchoredPosition = new Vector2(BackgroundImage.rectTransform.anchoredPosition.x,-(height/2f));
       }
       else
       {
           BackgroundImage.enabled = false;
       }
    }
 
    private void RequestBanner()
    {
        string adUnitId = "YOUR_AD_UNIT_ID";
        BannerView bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }
}
