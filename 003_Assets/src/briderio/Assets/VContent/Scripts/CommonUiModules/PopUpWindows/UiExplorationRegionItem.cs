using System.Collections.Generic;
using UnityEngine;

// A region of the exploration map.
public class UiExplorationRegionItem : MonoBehaviour
{
    public List<UiExplorationRegionSpot> SpotList = new List<UiExplorationRegionSpot>();
}
