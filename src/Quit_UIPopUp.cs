/*
 * Quit confirmation: Yes saves PlayerPrefs and quits; No closes the popup.
 */
using UnityEngine;

public class Quit_UIPopUp : AnimatedPopUp
{
    public void OnClickYes()
    {
        PlayerPrefs.Save();
        Application.Quit();
    }

    public void OnClickNo()
    {
        UIManager.Instance.HideActivePopUp();
    }
}
