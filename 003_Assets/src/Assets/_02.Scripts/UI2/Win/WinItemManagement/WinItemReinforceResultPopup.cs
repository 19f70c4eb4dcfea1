/*
 * Shows the outcome of a reinforcement once the forge animation has finished. It fills the name,
 * main stat, level and experience widgets from the item as it now stands, and compares that with
 * the level and main value it had before. Create pushes the prefab onto the window stack, stores
 * the item, runs Init and then shows the window. Awake only fills fixed text and clears the stat
 * panel, so the item-dependent labels come from Init alone.
 */
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;

namespace Assets._02.Scripts.UI2.Win.WinItemManagement
{
    public class WinItemReinforceResultPopup : UiWindow
    {
        public ItemInstance TargetItemData;
        public UILabel TitleLabel;
        public UiWinPopUpEquipDetailItemInfo EquipmentStatController;
        public UILabel ConfirmButtonText;
        public UILabel ItemNameLabel;
        public UILabel MainStatLabel;
        public UILabel OldLevelLabel;
        public UILabel NewLevelLabel;
        public UIProgressBar ExpBar;
        public UILabel ExpLabel;

        /// <summary>
        /// oldLevel and oldValue have to be read before the item is changed in place.
        /// ItemReinforceServerControl captures them before ResetReinforceLevel, because afterwards
        /// the item no longer holds them.
        /// </summary>
        public static WinItemReinforceResultPopup Create(ItemInstance targetItemData, int oldLevel, float oldValue)
        {
            WinItemReinforceResultPopup result = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Blacksmith/Reinforce/WinReinforceResultPopUp") as WinItemReinforceResultPopup;
            // This must be set before Init, because Init and SetExpPoint read TargetItemData
            // rather than only their own parameter.
            result.TargetItemData = targetItemData;
            result.Init(targetItemData, oldLevel, oldValue);
            result.Show();
            return result;
        }

        void Awake()
        {
            TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
            ConfirmButtonText.text = ConstString.Confirm;
            EquipmentStatController.Clear();
        }

        void Init(ItemInstance item, int oldLevel, float oldValue)
        {
            EquipmentStatController.UpdateFrom(item);
            var pType = item.BaseSpec.MainValueType;
            var uiName = StatProcedure.ConvertParamTypeToUiNameString(StatProcedure.ConvertToParamType(pType));

            // When the value has not changed, the label shows only the total. Otherwise the gain
            // is added in blue, for example old 100 and new 120 gives the total 120 followed by a
            // blue (+20).
            if (item.MainValue == oldValue)
            {
                MainStatLabel.text = uiName + "  +" + pType.GetValueStringForUI(item.MainValue);
            }
            else
            {
                MainStatLabel.text = string.Format("{0}  +{1} [{3}](+{2})[-]", uiName, pType.GetValueStringForUI(item.MainValue), pType.GetValueStringForUI(item.MainValue - oldValue), BBCodeProcedure.GetBBCode(BBCodeType.Blue));
            }
            // The current reinforce level follows the localized name as a blue "+N" suffix.
            ItemNameLabel.text = string.Format("{0} [{2}]+{1}[-]", GameInstance.Instance.ItemNameLangSpec.FindByName(item.BaseSpec.UiNameId, item), item.ReinforceLevel, BBCodeProcedure.GetBBCode(BBCodeType.Blue));

            OldLevelLabel.text = string.Format("Lv.{0}", oldLevel);
            int newLevel = TargetItemData.ReinforceLevel;
            // The new level turns blue only when it rose. A reinforcement that added experience
            // without a level-up shows it in plain text.
            if (oldLevel < newLevel)
            {
                NewLevelLabel.text = string.Format("[{1}]Lv.{0}[-]", newLevel, BBCodeProcedure.GetBBCode(BBCodeType.Blue));
            }
            else
            {
                NewLevelLabel.text = string.Format("Lv.{0}", newLevel);
            }

            SetExpPoint(TargetItemData);
        }

        /// <summary>
        /// The parameter shadows the field of the same name. Create passes the same instance, so
        /// both refer to one item.
        /// </summary>
        private void SetExpPoint(ItemInstance TargetItemData)
        {
            // Level 10 is treated as the cap. There is no next-level spec to divide by, so the bar
            // is simply shown full.
            if (TargetItemData.ReinforceLevel == 10)
            {
                ExpLabel.text = "100%";
                ExpBar.value = 1f;
                return;
            }
            // Progress is measured against the experience needed for the next level, not the
            // current one.
            var reinforceSpec = GameInstance.Instance.ItemGenSpec.GetReinforceSpec(TargetItemData.BaseSpec.Rarity, TargetItemData.BaseSpec.ItemCategory, (TargetItemData.ReinforceLevel + 1));
            int currentPoint = TargetItemData.ReinforcePoint;
            int necessaryPoint = reinforceSpec.RequiredExp;
            // Example: 30 points toward a next level that needs 120 gives 0.25, shown as "25.0%"
            // and a quarter-filled bar.
            float percentage = ((float)currentPoint / (float)necessaryPoint);
            ExpLabel.text = string.Format("{0:#0.0}%", percentage * 100);
            ExpBar.value = percentage;
        }
    }
}
