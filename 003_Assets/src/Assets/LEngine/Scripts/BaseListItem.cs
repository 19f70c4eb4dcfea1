/*
 * Base for pooled list rows; it records the data index each row currently shows.
 */
using UnityEngine;

public class BaseListItem : MonoBehaviour
{
    [HideInInspector]
    public int itemIndex = -1;

    public virtual void OnStopedList()
    {
    }

    public virtual void OnSetItemData(int index, System.Object obj)
    {
        itemIndex = index;
    }
}
