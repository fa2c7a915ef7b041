/*
 * A BasePanelMover whose drag, max and min hooks do nothing. Only the return to DefaultPosition
 * moves the panel, using the shared per-frame easing.
 */
using System.Collections;
using UnityEngine;

public class PanelXAxisMover: BasePanelMover 
{
    #region Constructor

    public PanelXAxisMover(RectTransform panelTransform, float maxPosition,
        float defaultPosition, float minPosition)
        : base(panelTransform, maxPosition, defaultPosition, minPosition)
    {

    }

    #endregion

    #region Public

    public override void OnEndDrag()
    {

    }

    public override void DragPanelToMaxValue(Vector2 deltaMove)
    {
    }

    public override IEnumerator MoveObjectToDefalutValue()
    {
        float newposition = DefaultPosition;
        // Compares against the anchored y, the coordinate MoveToPosition changes, and stops once
        // within 1 unit.
        while (Mathf.Abs(PanelTransform.anchoredPosition.y - newposition) > 1f)
        {
            MoveToPosition(newposition);
            yield return new WaitForEndOfFrame();
        }
    }

    public override IEnumerator MoveObjectToMaxValue()
    {
        // Yields once and ends without moving the panel.
        yield return null;
    }

    public override IEnumerator MoveObjectToMinValue()
    {
        // Yields once and ends without moving the panel, so a SwitchPanel or HidePanel that uses
        // it only finishes the coroutine.
        yield return null;
    }

    #endregion
}
