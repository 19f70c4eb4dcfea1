/*
 * Tags a sort button with the equipment sort type named on its label.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class InventoryEquipSortButton : MonoBehaviour
{
    public EquipSortingType SortingMethod;
}
