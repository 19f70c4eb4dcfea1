/*
 * Runs a sell mode over a consumable inventory list. Begin adds a filter that lists only Normal
 * quest-type items, and in that mode short taps toggle selection while keeping a running gold
 * total. CheckItemsGradeFirstAndSaleItem asks for confirmation when a Rare, Epic or Legendary item
 * is selected, then SaleItem groups the selection by base item index and sends one request; when
 * the network call's callback runs, it credits gold, removes the items and shows the total. Clear
 * leaves the mode, removes the filter, drops the selection and rebuilds the list. StatusChanged is
 * raised after each of these state changes.
 */
using System;
using System.Collections.Generic;
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using System.Linq;

namespace Assets._02.Scripts.HeroManagement
{
    public class MiscItemSaleController
    {
        public event Action StatusChanged;

        /// <summary>
        /// Sum of SellPrice × StackCount over the selected icons. For example, stacks of 5 at 10
        /// gold and 4 at 3 gold give 62.
        /// </summary>
        public int SaleGold { get; private set; }

        /// <summary>
        /// Decides what a short tap does: in sell mode it toggles selection, otherwise it opens the
        /// detail popup.
        /// </summary>
        public bool IsRunning { get; private set; }

        InventoryControllerConsumable miscListController;

        List<InventoryIconContext<ItemInstance>> selectedIconList =
            new List<InventoryIconContext<ItemInstance>>();

        public MiscItemSaleController(InventoryControllerConsumable miscListController)
        {
            this.miscListController = miscListController;
            this.miscListController.Clicked += OnIconClicked;
        }

        /// <summary>
        /// While selling, only items whose quest type is Normal stay in the list.
        /// </summary>
        bool Filter(ItemInstance item)
        {
            return item.BaseSpec.QuestType == ItemQuestType.Normal;
        }

        private void OnIconClicked(InventoryIconContext<ItemInstance> iconContext, bool isLongPress)
        {
            if (iconContext == null || iconContext.TargetData == null)
            {
                return;
            }

            if (IsRunning)
            {
                if (isLongPress)
                {
                    UiWinPopUpConsumableDetail.Create(iconContext.TargetData);
                }
                else
                {
                    // Deselecting subtracts the same price × count that was added on selection, so
                    // the total returns to its earlier value.
                    if (selectedIconList.Contains(iconContext))
                    {
                        selectedIconList.Remove(iconContext);
                        iconContext.IsChecked = false;
                        iconContext.IsButtonColorActive = true;
                        iconContext.IsSellTarget = false;
                        SaleGold -= iconContext.TargetData.SellPrice * iconContext.TargetData.StackCount;
                    }
                    else
                    {
                        selectedIconList.Add(iconContext);
                        // IsChecked is cleared in both branches. Selection is shown through
                        // IsSellTarget.
                        iconContext.IsChecked = false;
                        iconContext.IsButtonColorActive = true;
                        iconContext.IsSellTarget = true;
                        SaleGold += iconContext.TargetData.SellPrice * iconContext.TargetData.StackCount;
                    }

                    if (StatusChanged != null)
                    {
                        StatusChanged();
                    }
                }
            }
            else
            {
                UiWinPopUpConsumableDetail.Create(iconContext.TargetData);
            }
        }

        public void Clear()
        {
            IsRunning = false;
            miscListController.Filter -= Filter;
            SaleGold = 0;

            // The loop runs over a copy because it removes entries from selectedIconList while
            // iterating.
            var selectArray = selectedIconList.ToArray();
            for (int i = 0; i < selectArray.Length; ++i)
            {
                selectArray[i].IsButtonColorActive = true;
                selectArray[i].IsChecked = false;
                selectedIconList.Remove(selectArray[i]);
            }

            if (StatusChanged != null)
            {
                StatusChanged();
            }

            // The list is rebuilt after the filter is removed, so the items that were filtered out
            // during selling reappear.
            miscListController.Clear();
            miscListController.CreateListContents();
        }

        public void Begin()
        {
            IsRunning = true;
            miscListController.Filter += Filter;
            
            if (StatusChanged != null)
            {
                StatusChanged();
            }

            miscListController.Clear();
            miscListController.CreateListContents();
            miscListController.Clicked += OnIconClicked;
        }

        /// <summary>
        /// Stops scanning at the first Rare, Epic or Legendary item and skips icons with null data.
        /// The confirmation's accept action runs SaleItem, and its other action is null.
        /// </summary>
        public void CheckItemsGradeFirstAndSaleItem(Action successCallback)
        {
            bool bHasHighGreadItem = false;
            for (int i = 0; i < selectedIconList.Count; ++i)
            {
                var iconData = selectedIconList[i].TargetData;
                if (iconData != null)
                {
                    var grade = iconData.BaseSpec.Rarity;
                    if (grade == Inn.Network.API.Definitions.Types.Rarity.Rare
                        || grade == Inn.Network.API.Definitions.Types.Rarity.Epic
                        || grade == Inn.Network.API.Definitions.Types.Rarity.Legendary)
                    {
                        bHasHighGreadItem = true;
                        break;
                    }
                }
            }

            if(bHasHighGreadItem)
            {
                var popup = WinHighGradeIncludedNotification.Create(ConstString.UI_SellItem_HighGradeItemIncluded,
                                                        ConstString.UI_SellItem_Confirm, ()=> 
                {
                    SaleItem(successCallback);
                }, null);
            }
            else
            {
                SaleItem(successCallback);
            }
        }

        public void SaleItem(Action successCallback)
        {
            var itemArray = selectedIconList.Select(r => r.TargetData).ToArray();

            // Merges icons that share a base item index. For example, stacks of 3 and 5 of index 7
            // become one entry 7 → 8.
            var itemSaleCounter = new Dictionary<int, int>();
            for (int i = 0; i < itemArray.Length; ++i)
            {
                var uid = itemArray[i].BaseItemIndex;
                if (!itemSaleCounter.ContainsKey(uid))
                {
                    itemSaleCounter[uid] = 0;
                }

                itemSaleCounter[uid] += itemArray[i].StackCount;
            }
            // Keys and counts come from two passes over the same unchanged dictionary, so position
            // i in both arrays refers to the same item.
            var requestInfo = new SaleInventoryMiscItemsRequestInfo()
            {
                MiscItemUniqueIndexList = itemSaleCounter.Select(r => r.Key).ToArray(),
                MiscItemCountList = itemSaleCounter.Select(r => r.Value).ToArray()
            };

            // Nothing is sent when the selection is empty, but Clear below still runs.
            if (requestInfo.MiscItemUniqueIndexList.Length > 0)
            {
                GameInstance.Instance.Network.Inventory.SaleMiscItems(requestInfo, () =>
                {
                    var invenData = GameInstance.Instance.PlayerData.InventoryData;
                    int totalGain = 0;
                    for (int i = 0; i < requestInfo.MiscItemUniqueIndexList.Length; ++i)
                    {
                        var uniqueIndex = requestInfo.MiscItemUniqueIndexList[i];
                        var deltaCount = requestInfo.MiscItemCountList[i];
                        // The price is read from the local inventory entry before RemoveMiscItem,
                        // so gold is computed from the item as it was before removal.
                        var item = invenData.MiscItemList.FirstOrDefault(r => r.BaseItemIndex == uniqueIndex);
                        var gain = item.SellPrice * deltaCount;
                        AccountProcedure.IncreaseGold(gain);
                        invenData.RemoveMiscItem(uniqueIndex, deltaCount);
                        totalGain += gain;
                    }
                    // totalGain sums every grouped entry and is shown in one result popup.
                    WinAmountOfGoodsGained.CreateGold(ConstString.UI_SellItem_Result, totalGain);
                    if (successCallback != null)
                    {
                        successCallback();
                    }
                    miscListController.CreateListContents(false);
                });
            }

            // Runs right after the request is issued rather than in the callback. The callback
            // reads requestInfo instead of the selection, so clearing does not affect it.
            Clear();
        }


        /// <summary>
        /// Leaves sell mode with no confirmation, then invokes onCancel if it is non-null.
        /// </summary>
        public void CancelSale(Action onCancel)
        {
            OnCancelSaleConfirmed(onCancel);
        }

        private void OnCancelSaleConfirmed(Action callback)
        {
            Clear();
            if (callback != null)
                callback();
        }
    }
}
