/*
 * Settings popup whose reset button opens the reset confirmation popup.
 */
using UnityEngine;

public class SettingsMenu_UIPopUp : AnimatedPopUp
{
    public void OnResetButtonClick()
    {
        UIManager.Instance.ActivatePopUp<ResetQuestion_UIPopUp>();
    }
}
