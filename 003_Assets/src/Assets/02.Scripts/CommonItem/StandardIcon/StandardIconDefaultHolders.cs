/*
 * Handles a list of icon holders as one: it clears all their icons or gives them all the same
 * click handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// A row of standard icon holders handled together.
public class StandardIconDefaultHolders : MonoBehaviour
{
    public List<StandardIconDefaultHolder> IconHolders = new List<StandardIconDefaultHolder>();

    public List<StandardIconHandler> Icons
    {
        // A new list on each read, built from the holders' icons at that time.
        get { return IconHolders.Select(x => x.Icon).ToList(); }
    }

    public void Clear()
    {
        foreach (var icon in Icons)
        {
            icon.ClearAndShowBaseBackgroundImage();
        }
    }

    public void SetClickHandler(Action<StandardIconHandler, bool> handler)
    {
        foreach (var icon in Icons)
        {
            icon.SetClickHandler(handler);
        }
    }
}
