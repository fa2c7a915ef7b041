/*
 * Makes a UI panel slide along one axis, both by pointer drag and by show/hide calls, and hands
 * all motion to a BasePanelMover chosen from MoveVector in Start. A drag first copies the
 * inspector limits into the mover, then moves the panel by each pointer delta, and on release
 * starts a coroutine that eases it back to DefaultPos. SwitchPanel and HidePanel stop running
 * coroutines before starting a new glide, so the new glide does not compete with an earlier one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseDraggablePanel : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    public Vector2 MoveVector;

    public float MaxPos;
    public float DefaultPos;
    public float MinPos;

    readonly Vector2 YOrientation = new Vector2(0, 1);
    readonly Vector2 XOrientation = new Vector2(1, 0);

    BasePanelMover _panelMover;

    /// <summary>
    /// Starts true, so the first SwitchPanel call sends the panel toward MinPos.
    /// </summary>
    bool isShow = true;
    bool isDraggable = true;

	void Start () {
        // The mover is created before any drag event can use _panelMover; then the panel's y is
        // snapped to DefaultPos while its x is kept.
        SetPanelMover();
        (transform as RectTransform).anchoredPosition = new Vector2(
            (transform as RectTransform).anchoredPosition.x, DefaultPos);
    }

    protected void SetPanelMover()
    {
        // Vector2.Equals compares components exactly, so only (0,1) or (1,0) selects a mover; any
        // other MoveVector leaves _panelMover null.
        if (MoveVector.Equals(YOrientation))
        {
            _panelMover = new PanelYAxisMover(transform as RectTransform,
                MaxPos, DefaultPos, MinPos);
        }

        if (MoveVector.Equals(XOrientation))
        {
            _panelMover = new PanelXAxisMover(transform as RectTransform,
                MaxPos, DefaultPos, MinPos);
        }
    }

    #region Events

    //Event from Gameobject being dragged.
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Copies the current MaxPos, MinPos and DefaultPos, so values changed after Start apply to
        // this drag.
        UpdatePanelMoverValues();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The Y mover adds the delta's y and clamps it to the limits; the X mover ignores it.
        _panelMover.DragPanelToMaxValue(eventData.delta);       
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Eases back to DefaultPos from wherever the drag was released.
        StartCoroutine(_panelMover.MoveObjectToDefalutValue());
    }

    #endregion

    #region Public

    public void SwitchPanel()
    {
        // Refreshes the limits first, so the glide targets the current inspector values.
        UpdatePanelMoverValues();

        // Stops any running glide, including a return started by OnEndDrag, so it cannot pull
        // against the new one.
        StopAllCoroutines();

        if (isShow)
        {
            StartCoroutine(_panelMover.MoveObjectToMinValue());
        }
        else
        {
            StartCoroutine(_panelMover.MoveObjectToDefalutValue());
        }

        // The flag flips as soon as the glide starts, so a second call reverses direction even
        // mid-glide.
        isShow = !isShow;
    }

    public void HidePanel()
    {
        // Marks the panel hidden, so the next SwitchPanel shows it again.
        isShow = false;
        StopAllCoroutines();
        StartCoroutine(_panelMover.MoveObjectToMinValue());
    }

    public void UpdatePanelMoverValues()
    {
        _panelMover.MaxPosition = MaxPos;
        _panelMover.MinPosition = MinPos;
        _panelMover.DefaultPosition = DefaultPos;
    }

    #endregion
}
