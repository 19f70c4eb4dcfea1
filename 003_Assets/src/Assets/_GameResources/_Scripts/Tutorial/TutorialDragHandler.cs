using System;
using UnityEngine;

// The tutorial's click shield: what a tap or a swipe on it does is set by the running tutorial step.
public class TutorialDragHandler : PanelDragHandler
{
    public float SwipeThreshold = 100f;

    public Action<Vector2> OnClickedEventAction;
    public Action OnLeftSwipeEventAction;
    public Action OnRightSwipeEventAction;

    private float swipeAmount;

    void Start()
    {
        OnClickedEvent += TutorialDragHandler_OnClickedEvent;
        OnPressEvent += TutorialDragHandler_OnPressEvent;
        OnDragHorizontalEvent += TutorialDragHandler_OnDragHorizontalEvent;
    }

    void TutorialDragHandler_OnClickedEvent(Vector2 screenPos)
    {
        if (OnClickedEventAction != null)
            OnClickedEventAction(screenPos);
    }

    void TutorialDragHandler_OnPressEvent(bool isDown)
    {
        swipeAmount = 0f;
    }

    // A drag to the left is a left swipe (the view on the right comes in), and the other way round.
    void TutorialDragHandler_OnDragHorizontalEvent(float value)
    {
        swipeAmount += value;

        if (swipeAmount <= -SwipeThreshold)
        {
            swipeAmount = 0f;
            if (OnLeftSwipeEventAction != null)
                OnLeftSwipeEventAction();
        }
        else if (swipeAmount >= SwipeThreshold)
        {
            swipeAmount = 0f;
            if (OnRightSwipeEventAction != null)
                OnRightSwipeEventAction();
        }
    }
}
