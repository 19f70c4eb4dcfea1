using UnityEngine;

// A damage number shown over a hero in battle.
public class DamageTextBase : MonoBehaviour
{
    // Hides or shows the text without ending it, while the battle's view is covered.
    public void SetEnabled(bool enabled)
    {
        var widgets = GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].enabled = enabled;
        }
    }
}
