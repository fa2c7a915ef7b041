/*
 * Popup that opens the Pro version URL and then closes. When shown it hides the main UI panels and
 * scales in over 0.3 s. Hiding scales it to zero without deactivating the GameObject.
 */
using UnityEngine;

public class UIPopUp_BuyPro : BaseUIPopUp
{
    public void OnButtonClick()
    {
        Application.OpenURL(LicenseManager.Instance.ProVersionURL);
        UIManager.Instance.HideActivePopUp();
    }

    public override void OnShowPopup()
    {
        base.OnShowPopup();

        // The UI panels are hidden after the base call has activated the popup and before the
        // scale-in starts.
        UIManager.Instance.HideUIPanels();
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f),
           "time", 0.3f));
    }

    public override void OnHidePopup()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f),
         "time", 0.3f));
    }
}
