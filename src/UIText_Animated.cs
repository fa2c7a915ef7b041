/*
 * Sets a text label and fires the Animator's "Start" or "Stop" trigger; both trigger names must
 * exist in the controller.
 */
using UnityEngine;

public class UIText_Animated : MonoBehaviour
{
    [SerializeField]
    private Animator Animator;

    [SerializeField]
    private UnityEngine.UI.Text UIText;

    public void SetText(string text)
    {
        UIText.text = text;
    }

    public void StartAnimation()
    {
        Animator.SetTrigger("Start");
    }

    public void Stop()
    {
        Animator.SetTrigger("Stop");
    }

}
