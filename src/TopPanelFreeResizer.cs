/*
 * For Free licenses only, Awake lowers the min, default and max positions of the
 * BaseDraggablePanel on the same object by 50 density-scaled units, so the panel clears the
 * banner. Without that component nothing changes. CalculateDPIMulipler is also used by UIScaller,
 * so both shift by the same amount.
 */
using UnityEngine;

public class TopPanelFreeResizer : MonoBehaviour
{
    public float BannerHeight; 

	public void Awake()
    {
        if (MonoSingleton<LicenseManager>.Instance.LicenseType.Equals(LicenseType.Free))
        {
            ChangePanelPositions();
        }
    }

    public void ChangePanelPositions()
    {
        float yChange = 50f * CalculateDPIMulipler();

        BaseDraggablePanel topBaseDraggablePanel = GetComponent<BaseDraggablePanel>();

        if (topBaseDraggablePanel)
        {
            topBaseDraggablePanel.MaxPos -= yChange;
            topBaseDraggablePanel.DefaultPos -= yChange;
            topBaseDraggablePanel.MinPos -= yChange;
        }
    }

    /// <summary>
    /// Picks a base DPI bucket: up to 240 uses 100, above 240 uses 160, 480 and over uses 240. For
    /// example, 200 dpi gives 2, 320 gives 2 and 480 gives 2.
    /// </summary>
    public static float CalculateDPIMulipler()
    {
        float deviceDPI = Screen.dpi;
        float baseDPI = 160;

        if(deviceDPI <= 240)
        {
            baseDPI = 100;
        }

        if(deviceDPI > 240)
        {
            baseDPI = 160;
        }

        if(deviceDPI >= 480)
        {
            baseDPI = 240;
        }

        return deviceDPI / baseDPI;
    }
}
