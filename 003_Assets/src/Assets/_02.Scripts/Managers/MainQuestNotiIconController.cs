using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The notification icons the main quest has put up (over the pub and its NPC).
/// </summary>
public class MainQuestNotiIconController
{
    private List<GameObject> icons = new List<GameObject>();

    public void ClearAll()
    {
        for (int i = 0; i < icons.Count; i++)
        {
            if (icons[i] != null)
            {
                Object.Destroy(icons[i]);
            }
        }

        icons.Clear();
    }
}
