/*
 * The main menu popup; each button handler asks UIManager to open one popup type: settings,
 * location search, feedback or quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu_UIPopUp : AnimatedPopUp {

    public void OnPressSettingsButton()
    {
        UIManager.Instance.ActivatePopUp<SettingsMenu_UIPopUp>();
    }

    public void OnPressEditLocation()
    {
        UIManager.Instance.ActivatePopUp<FindLocation_UIPopUp>();
    }

    public void OnPressFeedback()
    {
        UIManager.Instance.ActivatePopUp<Feedback_UIPopUp>();
    }

    public void OnPressQuitButton()
    {
        UIManager.Instance.ActivatePopUp<Quit_UIPopUp>();
    }
}
