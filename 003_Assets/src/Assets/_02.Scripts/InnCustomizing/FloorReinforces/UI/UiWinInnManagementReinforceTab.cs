/*
 * Builds the reinforcement tab's list with one entry per inn floor type. It takes every LevelType
 * that IsInnLevelType accepts, orders them by the SortIndex of each floor's level-1 spec, and
 * passes the floor types as the list data. Refresh calls Refresh on every FloorReinforceListItem
 * in the list.
 */
using System;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System.Linq;

namespace Assets._02.Scripts.InnCustomizing.FloorReinforces.UI
{
    public class UiWinInnManagementReinforceTab : UnityEngine.MonoBehaviour
    {
        public AdvenceListContent ReinforceContentList;

        public void Init()
        {
            // Enum.GetValues returns a value once per name, so Distinct keeps aliased names from
            // adding the same floor twice.
            var enumTypes = Enum.GetValues(typeof(LevelType)).Cast<LevelType>().Distinct().ToList();
            var floorLevelTypes = enumTypes.Where(x => LevelTypeProcedure.IsInnLevelType(x)).ToList();
            var floorSpecList = new List<InnManagementSpec>();
            for (int j = 0; j < floorLevelTypes.Count; j++)
            {
                var beginningLevel = 1;
                // Only the level-1 spec is read. It supplies SortIndex for ordering, and only
                // FloorLevelType is kept afterwards.
                var spec = GameInstance.Instance.InnManagementSpecManager.TryGet(beginningLevel, floorLevelTypes[j]);
                floorSpecList.Add(spec);
            }

            floorSpecList.Sort((x, y) => x.SortIndex.CompareTo(y.SortIndex));
            ReinforceContentList.SetData(floorSpecList.Select(x=>x.FloorLevelType).Cast<object>().ToList());
        }

        public void Refresh()
        {
            ReinforceContentList.ForEachListItem(baseItem =>
                {
                    var item = baseItem as FloorReinforceListItem;
                    if (item != null)
                    {
                        item.Refresh();
                        return true;
                    }

                    return false;
                });
        }
    }
}
