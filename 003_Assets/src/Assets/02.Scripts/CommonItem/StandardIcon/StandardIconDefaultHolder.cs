/*
 * Holds a standard icon and passes its serialized icon type to it, both in Awake and on each later
 * set.
 */
using UnityEngine;

// A place in a window where a standard icon is put.
public class StandardIconDefaultHolder : MonoBehaviour
{
    public StandardIconHandler Icon;

    [SerializeField]
    private HandlerType iconType = HandlerType.None;

    public HandlerType IconType
    {
        get { return iconType; }
        set
        {
            iconType = value;
            if (Icon != null)
                Icon.SetIconType(value);
        }
    }

    private void Awake()
    {
        // With no icon linked, one is made from the prefab under this holder.
        if (Icon == null)
        {
            Icon = StandardIconHandler.CreateIconObjectUnder(gameObject);
        }

        Icon.SetIconType(iconType);
    }
}
