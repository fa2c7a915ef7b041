/*
 * Moves a panel vertically. A drag adds the pointer's y delta inside the Min/Max range. Three
 * coroutines ease the panel toward DefaultPosition, MaxPosition or MinPosition frame by frame
 * through MoveToPosition and finish once within one unit.
 */
using System.Collections;
using UnityEngine;

public class PanelYAxisMover : BasePanelMover
{

    #region Constructor

    public PanelYAxisMover(RectTransform panelTransform, float maxPosition,
        float defaultPosition, float minPosition)
        : base(panelTransform, maxPosition, defaultPosition, minPosition)
    {

    }

    #endregion

    #region Public

    public override void DragPanelToMaxValue(Vector2 deltaMove)
    {
        Vector2 newPosition = PanelTransform.anchoredPosition;
        newPosition.y += deltaMove.y;
        // The bounds are ordered at run time, so Min may lie above Max. With Min 300 and Max -200
        // the range is [-200, 300], and a 50-unit drag from 280 lands at 300.
        newPosition.y = Mathf.Clamp(newPosition.y,
            MinPosition > MaxPosition ? MaxPosition : MinPosition,
            MinPosition > MaxPosition ? MinPosition : MaxPosition);

        PanelTransform.anchoredPosition = newPosition;
    }

    public override void OnEndDrag()
    {
    }

    public override IEnumerator MoveObjectToDefalutValue()
    {
        // The target is read once at the start, so later changes to DefaultPosition do not
        // redirect a glide already running.
        float positionToMove = DefaultPosition;

        // The easing lands exactly only when a frame is long enough for the Lerp fraction to reach
        // 1. Otherwise the 1-unit tolerance is what ends the loop, leaving the panel up to 1 unit
        // short.
        while (Mathf.Abs(PanelTransform.anchoredPosition.y - positionToMove) > 1f)
        {
            MoveToPosition(positionToMove);
            yield return new WaitForEndOfFrame();
        }
    }

    public override IEnumerator MoveObjectToMaxValue()
    {
        // MaxPosition is read once, so the glide keeps its target even if the panel updates the
        // limits midway.
        float positionToMove = MaxPosition;

        while (Mathf.Abs(PanelTransform.anchoredPosition.y - positionToMove) > 1f)
        {
            MoveToPosition(positionToMove);
            yield return new WaitForEndOfFrame();
        }
    }

    public override IEnumerator MoveObjectToMinValue()
    {
        // MinPosition is read once, so the glide keeps its target even if the panel updates the
        // limits midway.
        float positionToMove = MinPosition;

        while (Mathf.Abs(PanelTransform.anchoredPosition.y - positionToMove) > 1f)
        {
            MoveToPosition(positionToMove);
            yield return new WaitForEndOfFrame();
        }
    }

    #endregion
}
