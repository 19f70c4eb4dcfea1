/*
 * Tags a sort button with the hero sort type named on its label.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class InventoryHeroSortButton : MonoBehaviour
{
    public HeroSortingType SortingMethod;
}
