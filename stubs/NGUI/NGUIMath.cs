// Stand-in for NGUI (NGUIMath): the bounds of the widgets under a transform, from each widget's size and transform.
using UnityEngine;

public static class NGUIMath
{
    // The world-space bounds of the active, enabled widgets under trans (itself included).
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        return WidgetBounds(trans, null);
    }

    // The same bounds in the space of relativeTo.
    internal static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        return WidgetBounds(content, relativeTo);
    }

    private static Bounds WidgetBounds(Transform content, Transform relativeTo)
    {
        bool any = false;
        Bounds bounds = new Bounds(relativeTo != null ? relativeTo.InverseTransformPoint(content.position) : content.position, Vector3.zero);
        foreach (UIWidget widget in content.GetComponentsInChildren<UIWidget>())
        {
            if (!widget.enabled)
                continue;
            foreach (Vector3 corner in widget.WorldCorners())
            {
                Vector3 p = relativeTo != null ? relativeTo.InverseTransformPoint(corner) : corner;
                if (any)
                {
                    bounds.Encapsulate(p);
                }
                else
                {
                    bounds = new Bounds(p, Vector3.zero);
                    any = true;
                }
            }
        }
        return bounds;
    }
}
