/*
 * Holds the panel transform and the three target positions that the axis movers share. Subclasses
 * supply the drag and glide behaviour, and MoveToPosition is the common step they repeat each
 * frame. The position fields are public so the owning panel can overwrite them between moves.
 */
using System.Collections;
using UnityEngine;

public abstract class BasePanelMover
{

    #region Parameters

    protected RectTransform PanelTransform;

    public float MaxPosition;
    public float DefaultPosition;
    public float MinPosition;

    public const float SmoothSpeed = 10;

    #endregion

    #region Constructor

    protected BasePanelMover(RectTransform panelTransform, float maxPosition,
        float defaultPosition, float minPosition)
    {
        PanelTransform = panelTransform;
        MaxPosition = maxPosition;
        DefaultPosition = defaultPosition;
        MinPosition = minPosition;
    }

    #endregion

    #region Public

    public abstract void DragPanelToMaxValue(Vector2 deltaMove);

    public abstract IEnumerator MoveObjectToDefalutValue();

    public abstract IEnumerator MoveObjectToMaxValue();

    public abstract IEnumerator MoveObjectToMinValue();

    public void MoveToPosition(float position)
    {
        Vector2 newposition = PanelTransform.anchoredPosition;
        // Each call closes the fraction SmoothSpeed*deltaTime of the remaining y gap. At 60 fps
        // that is about 10*0.0167≈0.17, so a panel 100 units away is about 83 away after the next
        // frame. Mathf.Lerp clamps the fraction to 1, so frames longer than 0.1 s jump straight to
        // the target.
        newposition.y = Mathf.Lerp(PanelTransform.anchoredPosition.y, position, SmoothSpeed * Time.deltaTime);
        PanelTransform.anchoredPosition = newposition;
    }

    public abstract void OnEndDrag();

    #endregion
}
