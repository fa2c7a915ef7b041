/*
 * Reset confirmation: Yes removes all user settings and closes; No only closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetQuestion_UIPopUp : AnimatedPopUp
{
    public void OnYesButtonClick()
    {
        UserSettings.Instance.RemoveAllSettings();
        UIManager.Instance.HideActivePopUp();
    }

    public void OnNoButtonClick()
    {
        UIManager.Instance.HideActivePopUp();
    }
}
