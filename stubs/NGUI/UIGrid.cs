// Stand-in for NGUI (UIGrid): lays its active children out in cells of cellWidth x cellHeight, in sibling order, line
// by line (maxPerLine cells a line, 0 for one line), when it starts and when Reposition is called.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    protected virtual void Start()
    {
        Reposition();
    }

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        foreach (Transform child in transform)
            list.Add(child);
        return list;
    }

    public virtual void Reposition()
    {
        int index = 0;
        foreach (Transform child in GetChildList())
        {
            if (!child.gameObject.activeSelf)
                continue;
            int line = maxPerLine > 0 ? index / maxPerLine : 0;
            int cell = maxPerLine > 0 ? index % maxPerLine : index;
            float z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * cell, -cellHeight * line, z)
                : new Vector3(cellWidth * line, -cellHeight * cell, z);
            index++;
        }
    }
}
