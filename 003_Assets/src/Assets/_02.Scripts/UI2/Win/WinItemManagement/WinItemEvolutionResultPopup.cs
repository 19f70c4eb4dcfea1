/*
 * Shows the result of a blacksmith item evolution in a popup pushed onto the shared window stack.
 * Awake sets the fixed title and button text and clears the stat panel. Create stores the item,
 * runs Init to fill the stat panel, the main-stat line and a tinted name line, and then shows the
 * window. When the item's rarity value is 4 or more, Init also posts a notice to the general chat
 * channel.
 */
using Inn.Network.API.Definitions.Types;
using System;
using UnityEngine;

namespace Assets._02.Scripts.UI2.Win.WinItemManagement
{
    public class WinItemEvolutionResultPopup : UiWindow
    {
        public ItemInstance TargetItemData;

        public UILabel TitleLabel;
        public UiWinPopUpEquipDetailItemInfo EquipmentStatController;

        public UILabel ConfirmButtonText;

        public UILabel ItemNameLabel;
        public UILabel MainStatLabel;

        public static WinItemEvolutionResultPopup Create(ItemInstance targetItemData)
        {
            WinItemEvolutionResultPopup winPopUpEquipDetailInfo =
                MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Blacksmith/WinEvolutionResultPopUp") as WinItemEvolutionResultPopup;
            winPopUpEquipDetailInfo.TargetItemData = targetItemData;
            winPopUpEquipDetailInfo.Init(targetItemData);
            winPopUpEquipDetailInfo.Show();
            return winPopUpEquipDetailInfo;
        }

        private void Awake()
        {
            this.TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
            this.ConfirmButtonText.text = ConstString.Confirm;
            this.EquipmentStatController.Clear();
        }

        private void Init(ItemInstance item)
        {
            this.EquipmentStatController.UpdateFrom(item);

            ItemMainValueType mainValueType = item.BaseSpec.MainValueType;
            string str = StatProcedure.ConvertParamTypeToUiNameString(StatProcedure.ConvertToParamType(mainValueType));
            // Crit-rate bonus is held as a fraction and shown as a percent: MainValue 0.125
            // becomes 12.5 and prints "+12.5%", and the "0.0#" format keeps one or two decimals,
            // so 0.1 prints "+10.0%".
            if (mainValueType == ItemMainValueType.CritRateBonus)
            {
                MainStatLabel.text = string.Format("{0} +{1:0.0#}%", str, item.MainValue * 100.0f);
            }
            else
            {
                // Every other stat prints its raw value with default formatting after two spaces,
                // e.g. "  +35".
                MainStatLabel.text = str + "  +" + item.MainValue;
            }

            // The blue color code wraps only the name, and the NGUI "[-]" tag ends the tint before
            // the acquired text.
            this.ItemNameLabel.text = string.Format("[{2}]{0}[-] {1}", GameInstance.Instance.ItemNameLangSpec.FindByName(item.BaseSpec.UiNameId, item),
                ConstString.UI_Acquired, BBCodeProcedure.GetBBCode(BBCodeType.Blue));

            TrySendChatMessageOver5GradeEquip(item);
        }

        private static void TrySendChatMessageOver5GradeEquip(ItemInstance item)
        {
            // The enum is compared by its integer value, so the threshold depends on the numeric
            // order of the ItemRarity members.
            if (Convert.ToInt32(item.ItemRarity) >= 4)
            {
                string getPlace = "blacksmith";
                GameInstance.Instance.Chat.GeneralChannel.NoticeTakedItem(item.BaseItemIndex, item.Options, item.OptionValues, item.ItemRarity,
                    item.InnerGrade, getPlace, item.SuperGrandSlammerName);
            }
        }
    }
}
