using UnityEngine;
using System.Collections;

/// <summary>
/// Projects the range of a skill on the floor; its range shapes are its children, hidden until shown.
/// </summary>
public class SkillRangeProjector : MonoBehaviour
{
    public IEnumerator initialize()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }

        yield break;
    }
}
