// Stand-in for NGUI (UIScrollView, UIDragScrollView, UICenterOnChild): a scroll view moves its panel's content along
// its axis: the panel's transform by the move and its clip offset against it, so the clip region stays put on screen.
// Drags reach it through UIDragScrollView (OnPress, OnDrag, a drag's delta taken in the UI's own units); when a drag
// ends the content is kept within the view, a UICenterOnChild under it centres its nearest child, and onStoppedMoving
// is raised.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public OnDragNotification onStoppedMoving;

    private bool dragged;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    // The bounds of the content's widgets, in the scroll view's space.
    public Bounds bounds
    {
        get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
    }

    public bool shouldMoveVertically
    {
        get { return panel != null && Mathf.RoundToInt(bounds.size.y - panel.finalClipRegion.w) > 0; }
    }

    // Brings the content back to its start: its top (or left) edge at the view's.
    public void ResetPosition()
    {
        if (panel == null)
            return;
        Bounds b = bounds;
        Vector4 clip = panel.finalClipRegion;
        if (movement == Movement.Vertical)
            MoveRelative(new Vector3(0f, clip.y + clip.w * 0.5f - b.max.y, 0f));
        else
            MoveRelative(new Vector3(clip.x - clip.z * 0.5f - b.min.x, 0f, 0f));
    }

    internal void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        panel.clipOffset -= new Vector2(relative.x, relative.y);
    }

    internal void Press(bool pressed)
    {
        if (pressed || !dragged)
            return;
        dragged = false;
        RestrictWithinBounds();
        UICenterOnChild center = GetComponentInChildren<UICenterOnChild>();
        if (center != null)
            center.Recenter(this);
        if (onStoppedMoving != null)
            onStoppedMoving();
    }

    internal void Drag(Vector2 delta)
    {
        if (panel == null)
            return;
        dragged = true;
        MoveRelative(movement == Movement.Vertical ? new Vector3(0f, delta.y, 0f) : new Vector3(delta.x, 0f, 0f));
    }

    // Content smaller than the view sits at its start; larger content may not leave a gap at either end.
    private void RestrictWithinBounds()
    {
        Bounds b = bounds;
        Vector4 clip = panel.finalClipRegion;
        if (movement == Movement.Vertical)
        {
            float top = clip.y + clip.w * 0.5f;
            float bottom = clip.y - clip.w * 0.5f;
            if (b.size.y <= clip.w || b.max.y < top)
                MoveRelative(new Vector3(0f, top - b.max.y, 0f));
            else if (b.min.y > bottom)
                MoveRelative(new Vector3(0f, bottom - b.min.y, 0f));
        }
        else
        {
            float left = clip.x - clip.z * 0.5f;
            float right = clip.x + clip.z * 0.5f;
            if (b.size.x <= clip.z || b.min.x > left)
                MoveRelative(new Vector3(left - b.min.x, 0f, 0f));
            else if (b.max.x < right)
                MoveRelative(new Vector3(right - b.max.x, 0f, 0f));
        }
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    private UIScrollView View()
    {
        if (scrollView == null)
            scrollView = GetComponentInParent<UIScrollView>();
        return enabled ? scrollView : null;
    }

    private void OnPress(bool pressed)
    {
        if (View() != null)
            scrollView.Press(pressed);
    }

    private void OnDrag(Vector2 delta)
    {
        if (View() != null)
            scrollView.Drag(delta);
    }
}

public class UICenterOnChild : MonoBehaviour
{
    // How fast NGUI's spring moves to the child; here the move is made at once.
    public float springStrength = 8f;

    internal void Recenter(UIScrollView view)
    {
        Vector4 clip = view.panel.finalClipRegion;
        Transform space = view.transform;
        Transform nearest = null;
        float best = float.MaxValue;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeInHierarchy)
                continue;
            Vector3 p = space.InverseTransformPoint(child.position);
            float distance = (new Vector2(p.x, p.y) - new Vector2(clip.x, clip.y)).sqrMagnitude;
            if (distance < best)
            {
                best = distance;
                nearest = child;
            }
        }
        if (nearest == null)
            return;
        Vector3 offset = space.InverseTransformPoint(nearest.position) - new Vector3(clip.x, clip.y, 0f);
        view.MoveRelative(view.movement == UIScrollView.Movement.Vertical ? new Vector3(0f, -offset.y, 0f) : new Vector3(-offset.x, 0f, 0f));
    }
}
