/*
 * Receives NGUI's OnPress, OnDrag and OnClick messages on its object, records
 * UICamera.lastEventPosition, and raises the matching C# event with itself as sender.
 */
using UnityEngine;

/// <summary>
/// Turns NGUI's touch messages into events with the sender, and keeps the finger's screen points.
/// </summary>
public class NGUIEventDelegate : MonoBehaviour
{
    public delegate void EventParams(NGUIEventDelegate sender);

    public event EventParams OnTouchBegin;
    public event EventParams OnMoving;
    public event EventParams OnTouchEnd;
    public event EventParams OnSingleClick;

    public Vector2 PixelTouchBeginPos;
    public Vector2 PixelLastTouchPos;

    void OnPress(bool isPressed)
    {
        // Recorded before any event fires, so a handler reads this touch's point; a release also
        // updates it.
        PixelLastTouchPos = UICamera.lastEventPosition;
        if (isPressed)
        {
            // Set only on press, so during a drag it stays the start point.
            PixelTouchBeginPos = PixelLastTouchPos;
            if (OnTouchBegin != null)
                OnTouchBegin(this);
        }
        else if (OnTouchEnd != null)
        {
            OnTouchEnd(this);
        }
    }

    void OnDrag(Vector2 delta)
    {
        PixelLastTouchPos = UICamera.lastEventPosition;
        if (OnMoving != null)
            OnMoving(this);
    }

    void OnClick()
    {
        if (OnSingleClick != null)
            OnSingleClick(this);
    }
}
