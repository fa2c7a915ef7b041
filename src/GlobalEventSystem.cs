/*
 * Application-wide events: the screen swipe (start, drag offset, end), the weather card change and the
 * generic UI redraw. Each *_Call method raises its event when it has listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class GlobalEventSystem : MonoSingleton<GlobalEventSystem>
{
    public UnityAction<float> OnDrag;
    public UnityAction OnStartDrag;
    public UnityAction OnEndDrag;
    public UnityAction OnUpdateWeatherCard;
    public UnityAction OnUpdateUI;

    public void CallOnDrag(float delta)
    {
        if (OnDrag != null) OnDrag(delta);
    }

    public void OnStartSwipe_Call()
    {
        if (OnStartDrag != null) OnStartDrag();
    }

    public void OnEndDrag_Call()
    {
        if (OnEndDrag != null) OnEndDrag();
    }

    public void OnUpdateUI_Call()
    {
        if (OnUpdateUI != null) OnUpdateUI();
    }
}
