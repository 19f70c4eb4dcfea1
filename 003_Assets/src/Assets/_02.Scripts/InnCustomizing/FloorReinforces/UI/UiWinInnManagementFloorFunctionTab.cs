/*
 * Builds the inn floor-function tab. Init lists every LevelType, keeps the inn ones, takes each
 * type's class-1 InnManagementSpec, orders them by SortIndex and gives their floor level types to
 * the list control. Refresh re-runs Refresh on each FloorFunctionListItem in that list.
 * FloorLevelAndDescriptionListItem fills its label from a text template by replacing level,
 * description and value placeholders.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Spec;
using System.Linq;
using UnityEngine;

namespace Assets._02.Scripts.InnCustomizing.FloorReinforces.UI
{
    public class UiWinInnManagementFloorFunctionTab : MonoBehaviour
    {
        public AdvenceListContent FloorFunctionContentList;

        public void Init()
        {
            // Distinct drops repeated values, which Enum.GetValues returns when two enum names
            // share one value.
            var levelTypeArray = global::System.Enum.GetValues(typeof(Inn.Network.API.Definitions.Types.LevelType)).Cast<Inn.Network.API.Definitions.Types.LevelType>().Distinct().ToList();
            var innLevelTypes = levelTypeArray.Where(x => LevelTypeProcedure.IsInnLevelType(x)).ToList();

            var specList = new List<InnManagementSpec>();
            for (int i = 0; i < innLevelTypes.Count; ++i)
            {
                // Class 1 is used for every type, so the spec serves here only for its SortIndex
                // and FloorLevelType.
                var spec = GameInstance.Instance.InnManagementSpecManager.TryGet(1, innLevelTypes[i]);
                specList.Add(spec);
            }

            // 정렬
            specList.Sort((x, y) => { return x.SortIndex.CompareTo(y.SortIndex); });

            var dataList = specList.Select(x => x.FloorLevelType).Cast<object>().ToList();
            FloorFunctionContentList.SetData(dataList);
        }

        public void Refresh()
        {
            // Items that are not FloorFunctionListItem are skipped, and the callback returns false
            // for them.
            FloorFunctionContentList.ForEachListItem((baseItem) =>
            {
                var item = baseItem as FloorFunctionListItem;
                if (item != null)
                {
                    item.Refresh();
                    return true;
                }
                return false;
            });
        }
    }

    class FloorLevelAndDescriptionListItem : BaseListItem
    {
        public UILabel LevelAndDescription;

        public override void OnSetItemData(int index, object obj)
        {
            base.OnSetItemData(index, obj);

            var spec = obj as InnManagementSpec;
            var uiDescAndValueList = FloorFunctionListItem.GetUiDescAndValue(spec.FloorLevelType, spec.Class);
            var levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(spec.FloorLevelType);

            // When the player's current level equals this row's class, the CurLevel variant of the
            // template is chosen.
            var isCurLevel = (levelData.Level == spec.Class);
            string format = string.Empty;
            // Two or more description entries select the two-line template, and exactly one
            // selects the one-line template. With none, the label is set to an empty string.
            if (uiDescAndValueList.Count > 1)
            {
                // 2줄 이상
                if (isCurLevel)
                    format = ConstString.UI_FloorLevelAndDescFormat2_CurLevel;
                else
                    format = ConstString.UI_FloorLevelAndDescFormat2;

                format = format.Replace("{level}", spec.Class.ToString());
            }
            else if (uiDescAndValueList.Count > 0)
            {
                // 1줄만
                if (isCurLevel)
                    format = ConstString.UI_FloorLevelAndDescFormat1_CurLevel;
                else
                    format = ConstString.UI_FloorLevelAndDescFormat1;

                format = format.Replace("{level}", spec.Class.ToString());
            }

            // Only the first two entries are placed. For example, with Class 3 and two entries,
            // {level} becomes "3", then {desc2}/{value2} and {desc1}/{value1} are filled.
            if (uiDescAndValueList.Count > 1)
            {
                var pair = uiDescAndValueList[1];
                format = format.Replace("{desc2}", pair.Key);
                format = format.Replace("{value2}", pair.Value);
            }

            if (uiDescAndValueList.Count > 0)
            {
                var pair = uiDescAndValueList[0];
                format = format.Replace("{desc1}", pair.Key);
                format = format.Replace("{value1}", pair.Value);
            }

            LevelAndDescription.text = format;
        }
    }
}
