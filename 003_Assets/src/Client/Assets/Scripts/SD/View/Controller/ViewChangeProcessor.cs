/*
 * Slides a parent transform holding all views so that a chosen view lands at the group's origin,
 * either at once or by a HOTween tween. ChangeView places the target view right beside the current
 * one, turns it on and moves the group, and when the move is done it turns the old view off.
 * IsViewChanging stays true from the start of a move until it completes. OnViewChanging fires
 * before the move and OnViewChanged after it. ViewListManager supplies the neighbours and wraps
 * around at both ends.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

// Slides the group of views so that another view comes in the middle.
public class ViewChangeProcessor
{
    /// <summary>
    /// Seconds a tweened move takes.
    /// </summary>
    private const float transitionDuration = 0.3f;

    private readonly Transform groupTransform;
    private readonly ViewListManager viewListManager;

    public event Action<ViewBase> OnViewChanging;
    public event Action<ViewBase> OnViewChanged;

    public bool IsViewChanging { get; private set; }

    public ViewChangeProcessor(Transform groupTransform, ViewListManager viewListManager)
    {
        this.groupTransform = groupTransform;
        this.viewListManager = viewListManager;
    }

    public void ChangeViewToRight(int currentIndex, bool usingTransition)
    {
        var current = viewListManager.GetView(currentIndex);
        ChangeView(current, viewListManager.GetRightNextView(current, true), true, usingTransition);
    }

    public void ChangeViewToLeft(int currentIndex, bool usingTransition)
    {
        var current = viewListManager.GetView(currentIndex);
        // GetRightNextView with false gives the left neighbour.
        ChangeView(current, viewListManager.GetRightNextView(current, false), false, usingTransition);
    }

    public void ChangeViewTo(int currentIndex, int nextIndex)
    {
        // The same index does nothing and raises no events.
        if (currentIndex == nextIndex)
            return;

        // A higher index comes in from the right.
        ChangeView(viewListManager.GetView(currentIndex), viewListManager.GetView(nextIndex), nextIndex > currentIndex, true);
    }

    // A drag that did not go far enough: the current view comes back in the middle.
    public void RevertViewToOriginal(ViewBase current, ViewBase next)
    {
        IsViewChanging = true;
        MoveGroupTo(current, () =>
        {
            // The other view is turned off only when it isn't the one kept.
            if (next != current)
                next.TurnOffView();
            IsViewChanging = false;
        }, true);
    }

    private void ChangeView(ViewBase from, ViewBase to, bool toRight, bool usingTransition)
    {
        IsViewChanging = true;

        if (OnViewChanging != null)
            OnViewChanging(to);

        Vector3 pos = to.transform.localPosition;
        // Half of both widths puts the edges side by side: from at x 0 and both 1280 wide puts to
        // at 1280 going right or -1280 going left.
        float offset = (from.Width + to.Width) * 0.5f;
        pos.x = from.transform.localPosition.x + (toRight ? offset : -offset);
        to.transform.localPosition = pos;
        to.TurnOnView();

        MoveGroupTo(to, () =>
        {
            from.TurnOffView();
            IsViewChanging = false;

            if (OnViewChanged != null)
                OnViewChanged(to);
        }, usingTransition);
    }

    private void MoveGroupTo(ViewBase view, Action onDone, bool usingTransition)
    {
        Vector3 target = groupTransform.localPosition;
        // The group goes to minus the view's x, e.g. to at 1280 moves the group to -1280.
        target.x = -view.transform.localPosition.x;

        if (!usingTransition)
        {
            groupTransform.localPosition = target;
            // Without a transition, onDone runs before MoveGroupTo returns.
            onDone();
            return;
        }

        HOTween.To(groupTransform, transitionDuration, new TweenParms().Prop("localPosition", target).OnComplete(() => onDone()));
    }
}
