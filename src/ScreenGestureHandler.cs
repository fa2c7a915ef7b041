/*
 * Turns screen taps and horizontal swipes into weather UI actions. A tap that is not part of a
 * drag toggles the top and bottom panels. During a drag the horizontal movement, measured in
 * screen widths, is added up and broadcast through GlobalEventSystem. The sum also fades in an
 * edge gradient when the current day time cannot move further that way. On release, a long enough
 * swipe steps the weather card's day time, and a short one re-selects the current card.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScreenGestureHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
, IPointerClickHandler
{
    public BaseDraggablePanel TopUIPanel;
    public BaseDraggablePanel DownUIPanel;

    public Image LeftGradient;
    public Image RightGradient;

    /// <summary>
    /// The running drag distance in screen widths; it is reset at every drag start.
    /// </summary>
    public float TotalDragLenght;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.dragging)
        {
            return;
        }
        TopUIPanel.SwitchPanel();
        DownUIPanel.SwitchPanel();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        TotalDragLenght = 0;
        GlobalEventSystem.Instance.OnStartSwipe_Call();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The delta is scaled by the screen width, so 54 px on a 1080-px-wide screen adds 0.05.
        float dragLenght = eventData.delta.x / Screen.width;
        TotalDragLenght += dragLenght;
        ChangeBordersImagesAlpha(-TotalDragLenght);
        GlobalEventSystem.Instance.CallOnDrag(-dragLenght);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Swipes shorter than 0.12 screen widths snap back to the current card.
        if (Mathf.Abs(TotalDragLenght) > 0.12f)
        {
            ChangeDayTime(TotalDragLenght);
        }
        else
        {
            WeatherManager.Instance.SetCurrentWeatherCard(WeatherManager.Instance.CurrentWeatherCard.DayTime);
        }

        ResetBorderImagesAlpha();
        GlobalEventSystem.Instance.OnEndDrag_Call();
    }

    public void ChangeDayTime(float dragLenght)
    {
        // A leftward (negative) swipe gives +1 and a rightward one gives -1. The current value is
        // never zero here, because the caller requires a length over 0.12.
        float dayTimeBtnIndexMultiplier = -Mathf.Sign(dragLenght);
        DayTime currentTimeDay = WeatherManager.Instance.CurrentWeatherCard.DayTime;
        // Night and Evening are treated as the two ends of the DayTime order. A step past either
        // end re-selects the current card.
        if ((currentTimeDay == DayTime.Night && dayTimeBtnIndexMultiplier < 0)
            ||
            (currentTimeDay == DayTime.Evening && dayTimeBtnIndexMultiplier > 0))
        {
            WeatherManager.Instance.SetCurrentWeatherCard(WeatherManager.Instance.CurrentWeatherCard.DayTime);
            return;
        }
        WeatherManager.Instance.SetCurrentWeatherCard((DayTime)((int)WeatherManager.Instance.CurrentWeatherCard.DayTime + dayTimeBtnIndexMultiplier));
    }

    /// <summary>
    /// Receives the negated total drag. At Night, a rightward drag of 0.3 screen widths gives -0.3,
    /// and the left gradient alpha is set to 0.3. At Evening, a leftward drag sets the right
    /// gradient's alpha the same way.
    /// </summary>
    public void ChangeBordersImagesAlpha(float dragLenght)
    {

        DayTime currentDayTime = WeatherManager.Instance.CurrentWeatherCard.DayTime;

        if (currentDayTime == DayTime.Night && dragLenght < 0)
        {
            Color leftColor = LeftGradient.color;
            leftColor.a = Mathf.Abs(dragLenght);
            LeftGradient.color = leftColor;
        }

        if (currentDayTime == DayTime.Evening && dragLenght > 0)
        {
            Color rightColor = RightGradient.color;
            rightColor.a = dragLenght;
            RightGradient.color = rightColor;
        }
    }

    public void ResetBorderImagesAlpha()
    {
        Color rightColor = RightGradient.color;
        Color leftColor = LeftGradient.color;

        rightColor.a = 0;
        leftColor.a = 0;

        LeftGradient.color = leftColor;
        RightGradient.color = rightColor;
    }
}
