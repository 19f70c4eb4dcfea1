// Stand-in for NGUI (UIRect): the base of widgets and panels, with their alpha. A rect's final alpha is its own alpha
// times the final alpha of the panel above it, as NGUI multiplies it down the hierarchy.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    // The panel that holds this rect: the nearest UIPanel above it (a widget's own GameObject included).
    internal UIPanel ParentPanel()
    {
        for (Transform t = this is UIPanel ? transform.parent : transform; t != null; t = t.parent)
        {
            UIPanel panel = t.GetComponent<UIPanel>();
            if (panel != null)
                return panel;
        }
        return null;
    }

    internal float FinalAlpha()
    {
        UIPanel panel = ParentPanel();
        return panel != null ? alpha * panel.FinalAlpha() : alpha;
    }
}
