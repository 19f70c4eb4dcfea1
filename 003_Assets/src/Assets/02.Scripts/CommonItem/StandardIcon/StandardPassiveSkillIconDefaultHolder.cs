using UnityEngine;

// A place in a window where a standard passive skill icon is put.
public class StandardPassiveSkillIconDefaultHolder : MonoBehaviour
{
    public StandardPassiveSkillIconHandler Icon;

    private void Awake()
    {
        if (Icon == null)
        {
            Icon = StandardPassiveSkillIconHandler.CreateIconObjectUnder(gameObject);
        }
    }
}
