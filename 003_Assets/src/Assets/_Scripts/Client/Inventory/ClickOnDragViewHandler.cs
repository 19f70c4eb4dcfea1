/*
 * Turns press, drag and click messages into OnClickedEvent calls. A press resets the timer and the
 * drag total. Update raises a long press once the press lasts LongPressSeconds without dragging,
 * and OnClick raises a short tap unless a long press fired or the drag reached the threshold.
 */
using UnityEngine;

// Tells a tap (short or long) on an object inside a drag view from a drag of the view.
public class ClickOnDragViewHandler : MonoBehaviour
{
    public delegate void OnClickEventHandler(GameObject gObject, bool isLongPress);

    public event OnClickEventHandler OnClickedEvent;

    public float LongPressSeconds = 0.5f;
    public float DragThreshold = 10f;

    private bool isPressed = false;
    private bool longPressFired = false;
    private float pressStartTime;
    private Vector2 dragAmount;

    void OnPress(bool isDown)
    {
        isPressed = isDown;
        if (isDown)
        {
            longPressFired = false;
            pressStartTime = Time.realtimeSinceStartup;
            dragAmount = Vector2.zero;
        }
    }

    void OnDrag(Vector2 delta)
    {
        dragAmount += delta;
    }

    void Update()
    {
        // Fires at most once per press, and never once the drag total has reached the threshold.
        if (!isPressed || longPressFired || IsDragged())
            return;

        if (Time.realtimeSinceStartup - pressStartTime >= LongPressSeconds)
        {
            longPressFired = true;
            RaiseClicked(true);
        }
    }

    void OnClick()
    {
        // The release after a long press or a drag raises nothing.
        if (longPressFired || IsDragged())
            return;

        RaiseClicked(false);
    }

    private bool IsDragged()
    {
        // Measures the total drag since the press. For example, deltas (6,0) and (0,8) give a
        // magnitude of 10, which reaches the default threshold of 10.
        return dragAmount.magnitude >= DragThreshold;
    }

    private void RaiseClicked(bool isLongPress)
    {
        if (OnClickedEvent != null)
            OnClickedEvent(gameObject, isLongPress);
    }
}
