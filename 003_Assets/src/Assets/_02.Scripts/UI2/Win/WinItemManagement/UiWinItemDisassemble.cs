/*
 * Lets the player move equipment from a filtered inventory list into a limited target list and
 * then disassemble it. Initialize hooks filter and click handlers onto the inventory controller
 * and builds its list. Clicks move items between the two lists, and all other icons are greyed out
 * while the target list is full. Confirming may ask for a second confirmation when expensive
 * equipment is included, then sends the item IDs to the server. The response updates the
 * inventory, runs the blacksmith event, and then shows the result popup, rebuilds the tab and
 * reports progress.
 */
using UnityEngine;
using System.Linq;
using Assets._02.Scripts.UI2.Win.WinIventory;
using System;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.ItemGen;
using Vanilla.Core.Network.Response;
using Inn.Network.API.Definitions.Types;


namespace Assets._02.Scripts.UI2.Win.WinItemManagement
{
    public class UiWinItemDisassemble : MonoBehaviour
    {
        // UI 컨트롤
        public UILabel CandidatesToDisassembleText;
        public UILabel DisassembleButtonText;
        public UiWinItemDisassembleTargetListControl targetListController;
        public InventoryControllerEquip inventoryController;

        public void Initialize()
        {
            CandidatesToDisassembleText.text = ConstString.UI_Blacksmith_DisassembleCandidates;
            DisassembleButtonText.text = ConstString.UI_Blacksmith_DisassembleConfirm;

            // The handlers are added with +=, so calling Initialize again without CloseTab would
            // register them twice. Refresh pairs the two calls for that reason.
            inventoryController.Filter += FilterItem;
            inventoryController.Clicked += OnInventoryItemClicked;
            inventoryController.SetAutoStatusLabel();
            inventoryController.SetAutoBlindIcon();
            inventoryController.CreateListContents();
            // The list is read only after CreateListContents, so the empty message reflects the
            // list that was just built.
            if (inventoryController.IconDataList.Length == 0)
            {
                inventoryController.SetEmptyLabel(ConstString.UI_NoCandidateItemToDisassembleMsg_Modified);
            }
            else
            {
                inventoryController.SetEmptyLabel(string.Empty);
            }

            targetListController.SetClickHandler(OnSelectedItemClicked);
            targetListController.Clear();
        }

        /// <summary>
        /// Returns true for items that should be listed. Quest-type items are excluded unless the
        /// quest item check for ItemDisassemble allows them. Otherwise an item passes when its
        /// OwnerHeroInstanceId is 0 or its InstanceID is 0. For example, an item with
        /// OwnerHeroInstanceId 12 and InstanceID 40 is excluded.
        /// </summary>
        private bool FilterItem(ItemInstance itemInstance)
        {
            if (MainQuestQuestItemChecker.IsUseQuestItem(PubRareRequestMissionType.ItemDisassemble, "Disassemble") == false && itemInstance.BaseSpec.QuestType == ItemQuestType.Quest)
                return false;

            if (itemInstance.OwnerHeroInstanceId == 0)
            {
                return true;
            }

            if (itemInstance.InstanceID == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles clicks on the target list. A long press opens the detail popup. A short press
        /// finds the inventory context whose TargetData is the same item and deselects it only if
        /// that context is checked.
        /// </summary>
        private void OnSelectedItemClicked(StandardIconHandler icon, bool isLongPress)
        { 
            if (isLongPress)
            {
                UiWinPopUpEquipDetail.Create(icon.EquipmentIconControl.TargetItem);
                return;
            }

            var context = inventoryController.IconDataList.FirstOrDefault(ic => ic.TargetData == icon.EquipmentIconControl.TargetItem);
            if (context != null && context.IsChecked)
            {
                DeselectItem(context);
            }
        }

        /// <summary>
        /// Marks the icon as checked and greys its button. Once the target list reaches capacity,
        /// every unselected inventory icon is greyed so that nothing more appears pickable.
        /// </summary>
        private void SelectItem(InventoryIconContext<ItemInstance> icon)
        {
            icon.IsChecked = true;
            icon.IsButtonColorActive = false;

            targetListController.AddItem(icon.TargetData);
            if (targetListController.IsFull)
            {
                BlockAllOthers();
            }
        }

        /// <summary>
        /// Reverses SelectItem. When the target list is no longer full, the unselected icons become
        /// active again.
        /// </summary>
        private void DeselectItem(InventoryIconContext<ItemInstance> icon)
        {
            icon.IsChecked = false;
            icon.IsButtonColorActive = true;
            targetListController.RemoveItem(icon.TargetData);

            if (!targetListController.IsFull)
            {
                UnblockAllOthers();
            }
        }

        /// <summary>
        /// Only icons whose item is not in the target list are changed, so selected icons keep the
        /// inactive colour that SelectItem set.
        /// </summary>
        private void BlockAllOthers()
        {
            for (int i = 0; i < inventoryController.IconDataList.Length; i++)
            {
                InventoryIconContext<ItemInstance> context = inventoryController.IconDataList[i];
                var targetItem = context.TargetData;
                if (targetListController.HasItem(targetItem) == false)
                {
                    context.IsButtonColorActive = false;
                }
            }
        }

        private void UnblockAllOthers()
        {
            for (int i = 0; i < inventoryController.IconDataList.Length; i++)
            {
                InventoryIconContext<ItemInstance> context = inventoryController.IconDataList[i];
                var targetItem = context.TargetData;
                if (targetListController.HasItem(targetItem) == false)
                {
                    context.IsButtonColorActive = true;
                }
            }
        }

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
                {//검사를 다했는데 수정중이라면 클릭할수 없게 return
                    return;
                }
                if (targetListController.HasItem(iconContext.TargetData))
                {
                    DeselectItem(iconContext);
                }
                else if (!targetListController.IsFull)
                {//비어있는칸이 있고 값이 널이 아니면 장착칸에 장비 추가
                    if (iconContext.TargetData != null)
                        SelectItem(iconContext);
                }
            }
        }

        /// <summary>
        /// Shows a notice and stops when nothing is selected. When expensive equipment is included,
        /// the disassembly starts only after the player confirms the extra notification. Otherwise
        /// it starts at once.
        /// </summary>
        public void OnConfirmButtonClicked()
        {
            if (targetListController.Count <= 0)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_Blacksmith_SelectTarget);
                return;
            }

            if (targetListController.HasExpensiveEquipment())
            {
                var toDisassembleList = targetListController.Items.ToList();
                WinHighGradeIncludedNotification.Create(ConstString.UI_SellItem_HighGradeEquipmentIncluded, ConstString.UI_DisassembleConfirmMessage,
                () =>
                {
                    for (int i = 0; i < toDisassembleList.Count; i++)
                    {
                        targetListController.AddItem(toDisassembleList[i]);
                    }

                    StartDisassemble();
                });
            }
            else
            {
                StartDisassemble();
            }
        }

        /// <summary>
        /// The item array is captured before the request, so the callback removes from the
        /// inventory exactly the items that were sent. Each returned material is then added with
        /// its count.
        /// </summary>
        void StartDisassemble()
        {
            var toDisassembleList = targetListController.Items;
            GameInstance.Instance.Network.Item.Disassemble(targetListController.ItemIDs, response =>
            {
                var playerData = GameInstance.Instance.PlayerData;
                var inventoryData = playerData.InventoryData;
                for (int i = 0; i < toDisassembleList.Length; i++)
                {
                    inventoryData.RemoveItem(toDisassembleList[i]);
                }

                var materialDictionary = response.ResultMaterials.ToArray();
                foreach (var info in materialDictionary)
                {
                    inventoryData.AddMiscItem(info.Key, info.Value);
                }

                // 분해 미션 성공한 장비 갯수 만큼 체크

                var blacksmithEventControl = GameInstance.Instance.BlacksmithEventControl;
                // The coroutine runs on GameInstance, so its lifetime follows GameInstance rather
                // than this tab. The result popup, the rebuild and the progress updates happen
                // only after the coroutine invokes its completion callback.
                GameInstance.Instance.StartCoroutine(blacksmithEventControl.Disassemble(toDisassembleList, response.ResultMaterials, () =>
                {
                    UiWinDisassembleResultPopUp.Create(response.ResultMaterials);
                    Refresh();

                    // The mission count increases by the number of items sent. For example,
                    // disassembling 3 items adds 3.
                    GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.DisassembleItem, toDisassembleList.Length);
                    PubRequestProcedure.UpdateCommissionProgress(PubRareRequestMissionType.ItemDisassemble, "Disassemble");
                    MainQuestProcedure.UpdateQuestProgress(PubRareRequestMissionType.ItemDisassemble, "Disassemble");
                }));
            });
        }

        /// <summary>
        /// Removes the two handlers that Initialize added and clears the inventory list. The target
        /// list is emptied by Initialize, not here.
        /// </summary>
        public void CloseTab()
        {
            inventoryController.Filter -= FilterItem;
            inventoryController.Clicked -= OnInventoryItemClicked;
            inventoryController.Clear();
        }

        /// <summary>
        /// Rebuilds the tab by tearing it down and running Initialize again, which also empties the
        /// target list.
        /// </summary>
        public void Refresh()
        {
            CloseTab();
            Initialize();
        }
    }
}
