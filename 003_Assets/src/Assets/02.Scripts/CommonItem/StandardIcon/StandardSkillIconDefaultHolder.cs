using UnityEngine;

// A place in a window where a standard active skill icon is put.
public class StandardSkillIconDefaultHolder : MonoBehaviour
{
    public StandardSkillIconHandler Icon;

    private void Awake()
    {
        if (Icon == null)
        {
            Icon = StandardSkillIconHandler.CreateIconObjectUnder(gameObject);
        }
    }
}
