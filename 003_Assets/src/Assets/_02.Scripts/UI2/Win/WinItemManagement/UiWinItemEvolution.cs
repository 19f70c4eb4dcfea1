/*
 * Runs the evolution tab. It filters the equipment inventory down to items that can evolve and
 * keeps one selected item in step between the inventory icons and the selected-item panel. On
 * confirmation it sends the evolution request. The response callback then updates local state
 * (gold, materials, the item or the hero's equipment, mission count) and plays the blacksmith
 * upgrade coroutine, which ends by rebuilding the tab. Initialize subscribes the Filter and
 * Clicked handlers and CloseTab removes them, so the two must run in pairs; Refresh calls them in
 * that order so the handlers are never attached twice.
 */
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
    public class UiWinItemEvolution : MonoBehaviour
    {
        public UILabel CandidateToEvolutionText;
        public UILabel EvolutionButtonText;

        public UiWinItemEvolutionSelectedItemControl SelectedItemControl;
        public InventoryControllerEquip inventoryController;

        /// <summary>
        /// Initialize runs once here. Later rebuilds go through Refresh, which unsubscribes first
        /// so the inventory events do not collect duplicate handlers.
        /// </summary>
        private void Awake()
        {
            Initialize();
        }

        public void Initialize()
        {
            CandidateToEvolutionText.text = ConstString.UI_Blacksmith_EvolutionCandidates;
            EvolutionButtonText.text = ConstString.UI_Blacksmith_EvolutionConfirm;

            // The panel starts empty on every (re)initialisation, so a previous selection never
            // survives a rebuild.
            SelectedItemControl.Clear();
            SelectedItemControl.SetIconClickHandler(SelectedIconClickHandler);

            // The filter and click handlers are attached before CreateListContents, and CloseTab
            // must remove them again before the next Initialize.
            inventoryController.Filter += FilterItem;
            inventoryController.Clicked += OnInventoryItemClicked;
            inventoryController.SetAutoStatusLabel();
            inventoryController.SetAutoBlindIcon();
            inventoryController.CreateListContents();
            // The empty label is set only when no inventory item passed FilterItem; the value 10
            // is formatted into that message.
            if (inventoryController.IconDataList.Length == 0)
            {
                inventoryController.SetEmptyLabel(string.Format(ConstString.UI_NoCandidateItemToEvolveMsg_Modified, 10));
            }
            else
                inventoryController.SetEmptyLabel(string.Empty);
        }

        /// <summary>
        /// An item passes only if all three hold: its rarity is below Legend, it is not a quest
        /// item (unless quest-item mode is active for Evolution), and its ReinforceLevel is at
        /// least 10. For example, a non-quest item below Legend at +10 passes, the same item at +9
        /// is rejected, and any Legend item is rejected whatever its level.
        /// </summary>
        private bool FilterItem(ItemInstance itemInstance)
        {
            Rarity maxRarity = Rarity.Legend;
            if (itemInstance.ItemRarity >= maxRarity)
                return false;

            if (!MainQuestQuestItemChecker.IsUseQuestItem(PubRareRequestMissionType.Evolution, "Evolution"))
            {
                if (itemInstance.BaseSpec.QuestType == ItemQuestType.QuestItem)
                {
                    return false;
                }
            }

            return itemInstance.ReinforceLevel >= 10;
        }

        /// <summary>
        /// A long press opens the detail popup and leaves the selection unchanged. A short press
        /// ignores items that are being modified and unchecks any current selection. Clicking the
        /// already-selected item toggles it off and clears the panel; any other item becomes the
        /// new single selection.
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

                    // This compares item objects by reference, so a click on the same item
                    // deselects it instead of reselecting it.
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
        /// A short press on the panel icon looks up the matching inventory icon by reference to
        /// uncheck it. The panel is cleared even if no matching icon is found.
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
        /// Matching uses InstanceID rather than reference, so a different ItemInstance object for
        /// the same item still finds its icon. A null item, or one not in the filtered list, does
        /// nothing.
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
        /// Without a selection, only a notification is shown. The item and its evolution spec are
        /// captured before the request, so the callback works with the pre-evolution rarity and
        /// costs.
        /// </summary>
        public void ConditionCheckSuccessHandler()
        {
            if (SelectedItemControl.ItemContext == null)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_Blacksmith_SelectTarget);
                return;
            }

            ItemInstance item = SelectedItemControl.ItemContext.TargetData;
            var gen = GameInstance.Instance.Network.Item;
            var spec = GameInstance.Instance.ItemGenSpec.GetEvolutionSpec(item.ItemRarity, item.BaseSpec.ItemSubCategory);
            gen.Evolution(item.InstanceID, (ItemInfo newItem) => EvolutionResponseHandler(item, spec, newItem));
        }

        /// <summary>
        /// Applies the server result locally. It deducts gold, removes materials, replaces the
        /// item, counts the mission and then plays the animation. The new item comes only from the
        /// response packet.
        /// </summary>
        private void EvolutionResponseHandler(ItemInstance item, ItemGenEvolutionSpec targetSpec, ItemInfo responseItem)
        {
            AccountProcedure.Pay(CostType.Gold, targetSpec.GoldCost);
            var inventoryData = GameInstance.Instance.PlayerData.InventoryData;
            // The materials removed follow the same rule as the panel's material list: the current
            // main quest's requested items in quest-item mode, otherwise the spec's Material and
            // Quantity.
            if (MainQuestQuestItemChecker.IsUseQuestItem(PubRareRequestMissionType.Evolution, "Evolution"))
            {
                var itemSpec = GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentQuestSpec.QuestItemRequestSpec;
                for (int i = 0; i < itemSpec.QuestItemIDs.Count; i++)
                {
                    // QuestItemIDs and QuestItemCounts are parallel lists read by the same index.
                    // Entries equal to InvalidIndex are skipped.
                    if (itemSpec.QuestItemIDs[i] != ItemGenBaseSpec.InvalidIndex)
                    {
                        inventoryData.RemoveMiscItem(itemSpec.QuestItemIDs[i], itemSpec.QuestItemCounts[i]);
                    }
                }
            }
            else
            {
                inventoryData.RemoveMiscItem(targetSpec.Material, targetSpec.Quantity);
            }

            var newItem = responseItem.Unpack();
            // A non-zero owner id means the old item is equipped, so the new item goes into the
            // same slot on that hero. If the hero is not found, nothing is equipped. An unequipped
            // item is swapped directly in the inventory.
            if (item.OwnerHeroInstanceId != 0)
            {
                EquipItems(item.OwnerHeroInstanceId, item, newItem);
            }
            else
            {
                inventoryData.RemoveItem(item);
                inventoryData.AddItem(newItem, false);
            }

            GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.IN_GAME_ITEM_EVOLUTION, 1);

            var upgradeControl = GameInstance.Instance.BlacksmithEventControl;

            var consumedMaterials = new List<ItemInstance>();
            // The material list handed to the animation is built from the spec's Material and
            // Quantity as a single misc item.
            consumedMaterials.Add(GameInstance.Instance.ItemGenSpec.CreateMiscItem(targetSpec.Material, targetSpec.Quantity));

            // The coroutine runs on GameInstance, not on this component. The completion callback
            // shows the result popup, rebuilds the tab and then updates commission and main-quest
            // progress.
            GameInstance.Instance.StartCoroutine(
                upgradeControl.Upgrade(item, newItem, consumedMaterials.ToArray(),
                    () =>
                    {
                        WinItemEvolutionResultPopup.Create(newItem);
                        Refresh();
                        PubRequestProcedure.UpdateCommissionProgress(PubRareRequestMissionType.Evolution, "Evolution");
                        MainQuestProcedure.UpdateQuestProgress(PubRareRequestMissionType.Evolution, "Evolution");
                    })
                );
        }

        private void EquipItems(long heroID, ItemInstance oldItem, ItemInstance newItem)
        {
            HeroData hero = GameInstance.Instance.PlayerData.HeroManager.FindById(heroID);
            if (hero != null)
            {
                HeroProcedure.EquipItem(hero, newItem, oldItem.EquippedSlotIndex);
            }
        }

        /// <summary>
        /// Removes both inventory handlers and clears the list. Leaving this out before another
        /// Initialize would double every filter and click callback.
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
