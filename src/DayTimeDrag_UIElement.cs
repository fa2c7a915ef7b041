/*
 * Adds the horizontal pointer movement of every drag to DragLenght and logs the running total on
 * each drag frame; the total is never reset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DayTimeDrag_UIElement : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public float DragLenght;

    public void OnDrag(PointerEventData eventData)
    {
        DragLenght += eventData.delta.x;
        Debug.Log(DragLenght);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
}
