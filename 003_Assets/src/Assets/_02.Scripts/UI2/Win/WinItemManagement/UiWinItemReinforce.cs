using System.Collections.Generic;
using System.Linq;
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

namespace Assets._02.Scripts.UI2.Win.WinItemManagement
{
    public class UiWinItemReinforce : MonoBehaviour
    {
        public UiWinItemReinforceSelectedItemControl SelectedItemControl;
        public InventoryControllerEquip inventoryController;
        public UILabel ReinforceButtonText;
        public UILabel CandidateToReinforceText;

        Dictionary<int, int> usedMaterials;
        private void Awake()
        {
            Initialize();
        }

        /// <summary>
        /// The quest-item check passes the Evolution mission type with the "Reinforce" label. Quest
        /// items are hidden unless that check succeeds. The level test is the complement of the
        /// evolution filter: an item at +9 appears here, while +10 and above appear only on the
        /// evolution tab.
        /// </summary>
        private bool FilterItem(ItemInstance itemInstance)
        {
            if (!MainQuestQuestItemChecker.IsUseQuestItem(PubRareRequestMissionType.Evolution, "Reinforce"))
            {
                if (itemInstance.BaseSpec.QuestType == ItemQuestType.QuestItem)
                {
                    return false;
                }
            }

            return itemInstance.ReinforceLevel < 10;
        }

        public void Initialize()
        {
            CandidateToReinforceText.text = ConstString.UI_Blacksmith_ReinforceCandidates;
            ReinforceButtonText.text = ConstString.UI_Blacksmith_ReinforceConfirm;
            SelectedItemControl.Clear();
            SelectedItemControl.SetIconClickHandler(SelectedIconClickHandler);

            inventoryController.Filter += FilterItem;
            inventoryController.Clicked += OnInventoryItemClicked;
            inventoryController.SetAutoStatusLabel();
            inventoryController.SetAutoBlindIcon();
            inventoryController.CreateListContents();
            // This message takes no format argument, unlike the evolution tab's message.
            if (inventoryController.IconDataList.Length == 0)
            {
                inventoryController.SetEmptyLabel(ConstString.UI_NoCandidateItemToReinforceMsg_Modified);
            }
            else
                inventoryController.SetEmptyLabel(string.Empty);
        }

        /// <summary>
        /// A long press opens the detail popup only. A short press skips items being modified,
        /// unchecks the previous selection, toggles off a repeated click on the same item, and
        /// otherwise selects the new item.
        /// </summary>
        private void OnInventoryItemClicked(InventoryIconContext<ItemInstance> iconContext, bool isLongPress)
        {
            if (isLongPress)
            {
                UiWinPopUpEquipDetail.Create(iconContext.TargetData);

                return;
            }

            if (iconContext != null)
            {
                if (iconContext.TargetData.IsModifying)
                    return;

                var selectedContext = SelectedItemControl.ItemContext;
                if (selectedContext != null)
                {
                    DeselectItem(selectedContext);

                    // This is a reference comparison between the two items.
                    if (selectedContext.TargetData == iconContext.TargetData)
                    {
                        SelectedItemControl.Clear();
                        return;
                    }
                }

                if (iconContext.TargetData != null)
                {
                    SelectItem(iconContext);
                }
            }
        }

        /// <summary>
        /// A short press on the panel icon unchecks the matching inventory icon, found by
        /// reference, and always clears the panel.
        /// </summary>
        private void SelectedIconClickHandler(StandardIconHandler icon, bool isLongPress)
        {
            if (icon.TargetItemData != null)
            {
                if (isLongPress)
                {
                    UiWinPopUpEquipDetail.Create(icon.TargetItemData);
                }
                else
                {
                    var iconContext = inventoryController.IconDataList.FirstOrDefault(x => (x.TargetData == icon.TargetItemData));
                    if (iconContext != null)
                    {
                        DeselectItem(iconContext);
                    }

                    SelectedItemControl.Clear();
                }
            }
        }

        /// <summary>
        /// Looks up the icon by InstanceID, so any ItemInstance object for the same item matches. A
        /// null item, or one filtered out of the list, does nothing.
        /// </summary>
        public void TrySelectIcon(ItemInstance item)
        {
            if (item != null)
            {
                var iconContext = inventoryController.IconDataList.FirstOrDefault(r => (r.TargetData.InstanceID == item.InstanceID));
                if (iconContext != null)
                {
                    SelectItem(iconContext);
                }
            }
        }

        /// <summary>
        /// IsChecked and IsButtonColorActive are always set opposite to each other; DeselectItem
        /// reverses both.
        /// </summary>
        private void SelectItem(InventoryIconContext<ItemInstance> iconContext)
        {
            iconContext.IsChecked = true;
            iconContext.IsButtonColorActive = false;

            SelectedItemControl.SetItem(iconContext);
        }

        private void DeselectItem(InventoryIconContext<ItemInstance> iconContext)
        {
            iconContext.IsChecked = false;
            iconContext.IsButtonColorActive = true;
        }

        /// <summary>
        /// The reinforce action itself is handed to the popup along with the selected item's data.
        /// With no selection, only a notification is shown.
        /// </summary>
        public void OnReinforceButtonClicked()
        {
            if (SelectedItemControl.ItemContext != null)
            {
                WinPopUpItemReinforceSelection.Create(SelectedItemControl.ItemContext.TargetData);
            }
            else
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_Blacksmith_SelectTarget);
            }
        }

        /// <summary>
        /// Unsubscribes both handlers and clears the list. This must run before Initialize is
        /// called again.
        /// </summary>
        public void CloseTab()
        {
            inventoryController.Filter -= FilterItem;
            inventoryController.Clicked -= OnInventoryItemClicked;
            inventoryController.Clear();
        }

        private void Refresh()
        {
            CloseTab();
            Initialize();
        }
    }
}
