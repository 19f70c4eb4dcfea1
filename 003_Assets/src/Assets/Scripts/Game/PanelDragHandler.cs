/*
 * Turns NGUI messages into events through a small state machine. After a press, drag deltas add up
 * until one axis reaches DragDirectionThreshold; horizontal is checked first, and the chosen axis
 * holds until the next press. A vertical drag that is released fast enough keeps sending shrinking
 * vertical events from BaseUpdate. OnClick is suppressed once any drag has started since the
 * press.
 */
using System;
using UnityEngine;

// Turns NGUI's press and drag messages on a panel into horizontal drags, vertical drags (with their damping) and taps.
public class PanelDragHandler : MonoBehaviour
{
    public enum DragState
    {
        Idle,
        Pressed,
        DraggingHorizontal,
        DraggingVertical,
        DampingVertical,
    }

    public float DragDirectionThreshold = 10f;
    public float DampingRatio = 0.9f;
    public float DampingStopSpeed = 0.5f;

    public event Action<float> OnDragHorizontalEvent;
    public event Action<float> OnDragVerticalEvent;
    public event Action<bool> OnPressEvent;
    public event Action<Vector2> OnClickedEvent;

    protected DragState DraggingState = DragState.Idle;

    private Vector2 pressDragAmount;
    private bool draggedSincePress = false;
    private float dampingSpeed;

    protected void OnPress(bool isDown)
    {
        if (isDown)
        {
            // A new press halts damping left over from the previous drag, so the panel stops under
            // the finger.
            StopDamping();
            DraggingState = DragState.Pressed;
            pressDragAmount = Vector2.zero;
            draggedSincePress = false;
        }
        else if (DraggingState == DragState.DraggingVertical && Mathf.Abs(dampingSpeed) > DampingStopSpeed)
        {
            // The last vertical delta serves as the release speed. With a stop speed of 0.5, a
            // last delta of 8 starts damping, while a last delta of 0.3 goes straight to Idle.
            DraggingState = DragState.DampingVertical;
        }
        else
        {
            DraggingState = DragState.Idle;
        }

        if (OnPressEvent != null)
            OnPressEvent(isDown);
    }

    protected void OnDrag(Vector2 delta)
    {
        switch (DraggingState)
        {
            case DragState.Pressed:
                pressDragAmount += delta;
                // Only the first crossing picks the axis. With a threshold of 10, deltas (4,3)
                // then (7,2) add up to (11,5), so a horizontal drag starts with the summed 11, and
                // later deltas pass straight through.
                if (Mathf.Abs(pressDragAmount.x) >= DragDirectionThreshold)
                    DoDragH(pressDragAmount.x);
                else if (Mathf.Abs(pressDragAmount.y) >= DragDirectionThreshold)
                    DoDragV(pressDragAmount.y);
                break;
            case DragState.DraggingHorizontal:
                DoDragH(delta.x);
                break;
            case DragState.DraggingVertical:
                DoDragV(delta.y);
                break;
        }
    }

    protected void OnClick()
    {
        if (draggedSincePress)
            return;

        if (OnClickedEvent != null)
            OnClickedEvent(UICamera.lastEventPosition);
    }

    protected void DoDragH(float value)
    {
        draggedSincePress = true;
        DraggingState = DragState.DraggingHorizontal;

        if (OnDragHorizontalEvent != null)
            OnDragHorizontalEvent(value);
    }

    protected void DoDragV(float value)
    {
        draggedSincePress = true;
        DraggingState = DragState.DraggingVertical;
        dampingSpeed = value;

        if (OnDragVerticalEvent != null)
            OnDragVerticalEvent(value);
    }

    // Keeps a released vertical drag going, slower each frame; subclasses call it from their Update.
    protected void BaseUpdate()
    {
        if (DraggingState != DragState.DampingVertical)
            return;

        // With a ratio of 0.9 and a stop speed of 0.5, a release speed of 8 gives 7.2, 6.48 and so
        // on. That is 26 events, the last about 0.52, before it stops on the 27th frame at about
        // 0.47.
        dampingSpeed *= DampingRatio;
        if (Mathf.Abs(dampingSpeed) <= DampingStopSpeed)
        {
            StopDamping();
            return;
        }

        if (OnDragVerticalEvent != null)
            OnDragVerticalEvent(dampingSpeed);
    }

    protected void StopDamping()
    {
        dampingSpeed = 0f;
        if (DraggingState == DragState.DampingVertical)
            DraggingState = DragState.Idle;
    }
}
