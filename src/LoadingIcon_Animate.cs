/*
 * Starts and stops a loading animation through Animator triggers.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingIcon_Animate : MonoBehaviour
{
    public Image LoadingImage;
    public Animator Animator;

    public void StartAnimation()
    {
        Animator.SetTrigger("Start");
    }

    public void StopAnimation()
    {
        Animator.SetTrigger("Stop");
    }

    protected void OnDisable()
    {
        // Disabling the object sets the "Stop" trigger, so the icon is told to stop whenever it is
        // hidden.
        StopAnimation();
    }
}
