/*
 * Scrolls the exploration map up and down inside the view, keeping its local y between 0 and the
 * map's extra height over the view.
 */
using UnityEngine;

// The exploration's screen: a map of regions scrolled up and down.
public class ExplorationView : ViewBase
{
    public UiExplorationMap Map;

    public float ViewHeight
    {
        get { return Height; }
    }

    public void Init()
    {
        Map.Init(ViewHeight);
    }

    public void OnDragVerticalEvent(float value)
    {
        var mapTransform = Map.transform;
        Vector3 pos = mapTransform.localPosition;
        // E.g. a 1500-high map in a 1000-high view moves from 0 to 500; a shorter map gets 0 and
        // stays put.
        float maxY = Mathf.Max(0f, Map.MapHeight - ViewHeight);
        pos.y = Mathf.Clamp(pos.y + value, 0f, maxY);
        mapTransform.localPosition = pos;
    }
}
