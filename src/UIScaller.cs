/*
 * In non-Pro builds, Start shifts this RectTransform down by 50 times the shared density factor,
 * e.g. 100 units at 320 dpi.
 */
using UnityEngine;

public class UIScaller : MonoBehaviour
{
    private RectTransform Transform;
	public void Start()
    {
        Transform = GetComponent<RectTransform>();

        if (!MonoSingleton<LicenseManager>.Instance.IsPro)
        {
            ChangeSize();
        }
    }

    public void ChangeSize()
    {
        var dpiMulipler = TopPanelFreeResizer.CalculateDPIMulipler();
        var offset = 50 * dpiMulipler;

        Transform.anchoredPosition = new Vector2(Transform.anchoredPosition.x, Transform.anchoredPosition.y - offset);
    }
}
