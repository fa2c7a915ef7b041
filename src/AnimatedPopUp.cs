/*
 * A popup shown and hidden only through Animator triggers, "Show" and "Hide". Its overrides never
 * call the base, so the GameObject is never activated or deactivated here.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedPopUp : BaseUIPopUp
{
    private const string StartTriggerName = "Show";
    private const string HideTriggerName = "Hide";

    public Animator Animator;

    public virtual void OnShowPopUpAnimation()
    {
        Animator.SetTrigger(StartTriggerName);
    }
    public virtual void OnHidePopUpAnimation()
    {
        Animator.SetTrigger(HideTriggerName);
    }

    public override void OnShowPopup()
    {
        OnShowPopUpAnimation();
    }
    public override void OnHidePopup()
    {
        OnHidePopUpAnimation();
    }
}
