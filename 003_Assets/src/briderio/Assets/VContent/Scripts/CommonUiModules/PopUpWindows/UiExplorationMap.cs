using System.Collections.Generic;
using UnityEngine;

// The exploration map: its regions, each holding the spots that can be explored.
public class UiExplorationMap : MonoBehaviour
{
    public List<UiExplorationRegionItem> RegionItems = new List<UiExplorationRegionItem>();
    public float MapHeight;

    // Gives the spots, in map order, the exploration specs in spec order.
    public void Init(float viewHeight)
    {
        if (MapHeight < viewHeight)
            MapHeight = viewHeight;

        var specs = GameInstance.Instance.ExplorationSpec.GetAllSpecs();
        int specIndex = 0;

        foreach (var region in RegionItems)
        {
            foreach (var spot in region.SpotList)
            {
                if (specIndex < specs.Count)
                {
                    spot.gameObject.SetActive(true);
                    spot.UpdateFrom(specs[specIndex++]);
                }
                else
                {
                    spot.gameObject.SetActive(false);
                }
            }
        }
    }
}
