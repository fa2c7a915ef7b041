/*
 * Scrolls a RawImage's texture by moving its uvRect origin at XSpeed and YSpeed units per second.
 * The scrolling runs in a coroutine started in Start, and StopMove halts it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainTextureOffsetMovement : MonoBehaviour 
{
    public float XSpeed = 0.5f;
    public float YSpeed;

    /// <summary>
    /// The accumulated offset replaces the uvRect origin each frame, so any origin set in the
    /// editor is overwritten once scrolling runs.
    /// </summary>
    Vector2 _offset = new Vector2(0, 0);
    Material _material;
    RawImage RawImage;
    Coroutine _movement;


    void Start()
    {
        RawImage = gameObject.GetComponent<RawImage>();
        StartMove();
    }

    #region Public

    public void StartMove()
    {
        _movement = StartCoroutine(OffsetMovement());
    }

    public void StopMove()
    {
        // The handle is null before the first StartMove, so StopMove does nothing then.
        if (_movement != null)
        {
            StopCoroutine(_movement);
        }
    }

    #endregion

    IEnumerator OffsetMovement()
    {
        while (true)
        {
            if (XSpeed != 0 || YSpeed != 0)
            {
                // With XSpeed 0.5 the origin x advances 0.5 per second, about 0.0083 per frame at
                // 60 fps; the rect's size is kept.
                _offset.x += Time.deltaTime * XSpeed;
                _offset.y += Time.deltaTime * YSpeed;
                RawImage.uvRect = new Rect(_offset.x, _offset.y, RawImage.uvRect.size.x, RawImage.uvRect.size.y);
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
