/*
 * Tags a button with the hero filtering type it selects.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class InventoryHeroFilterButton : MonoBehaviour
{
    public HeroFilteringType FilteringMethod;
}
