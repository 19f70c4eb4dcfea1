/*
 * Runs the reclassify tab. It lists equipment from inventoryController, lets the player put one
 * target into SelectedItemControl, and opens the catalyst popup for that target. Selection is kept
 * in two places that must agree. SelectItem and DeselectItem set the IsChecked and
 * IsButtonColorActive flags on the list entry, while SetItem and Clear set the slot and its
 * ItemContext. Initialize subscribes the list handlers and builds the list, and CloseTab
 * unsubscribes them. Refresh runs CloseTab and then Initialize, so a rebuild does not stack a
 * second subscription.
 */
using System.Linq;
using UnityEngine;
using Inn.Network.API.Definitions.Types;
using Assets._02.Scripts.UI2.Win.WinIventory;

namespace Assets._02.Scripts.UI2.Win.WinItemManagement
{
    public class UiWinItemReclassify:MonoBehaviour
    {
        public UILabel CandidateToReclassifyText;
        public UILabel ReclassifyButtonText;
        public UiWinItemReclassifySelectedItemControl SelectedItemControl;
        public InventoryControllerEquip inventoryController;

        private void Awake()
        {
            // Awake runs Initialize, so the tab is filled as soon as the object wakes.
            this.Initialize();
        }
        /// <summary>
        /// 초기화.
        /// </summary>
        public void Initialize()
        {
            //g "재감정 대상"
            this.CandidateToReclassifyText.text = ConstString.UI_Blacksmith_ReclassifyCandidates;
            //g "촉매 선택"
            this.ReclassifyButtonText.text = ConstString.UI_Blacksmith_SelectCatalyst;

            this.SelectedItemControl.Clear();
            this.SelectedItemControl.SetIconClickHandler(this.SelectedIconClickHandler);

            // CloseTab removes both handlers again. Without that pairing, every extra Initialize
            // would make each click and filter fire one more time.
            this.inventoryController.Filter += this.FilterItem;
            this.inventoryController.Clicked += this.OnInventoryItemClicked;
            this.inventoryController.SetAutoStatusLabel();
            this.inventoryController.SetAutoBlindIcon();

            // The list is built through FilterItem. IconDataList is read right after, so the
            // empty-label choice reflects this build.
            this.inventoryController.CreateListContents(null);

            //g 해당 목록 받아온 아이템이 없을때,
            if (this.inventoryController.IconDataList.Length == 0)
            {
                //g "아이템 %d 레벨 이상만 진화할 수 있음"
                this.inventoryController.SetEmptyLabel(string.Format(ConstString.UI_NoCandidateItemToEvolveMsg_Modified, 10));
            }
            else
            {
                // The empty string hides an earlier empty message once the list has entries.
                this.inventoryController.SetEmptyLabel(string.Empty);
            }
        }

        /// <summary>
        /// 재감정으로 보여지는 목록 여부.
        /// </summary>
        private bool FilterItem(ItemInstance itemInstance)
        {
            // Every item passes, so InventoryControllerEquip alone decides what is listed.
            return true;
        }

        /// <summary>
        /// 인벤토리 목록 클릭 했을때의 핸들러.
        /// </summary>
        private void OnInventoryItemClicked(InventoryIconContext<ItemInstance> iconContext, bool isLongPress)
        {
            // A long press only opens the detail popup and never changes the selection.
            if (isLongPress == true)
            {
                //g 팝업 상세보기 화면
                UiWinPopUpEquipDetail.Create(iconContext.TargetData);
                return;
            }

            if (iconContext != null)
            {
                // Entries whose item has IsModifying set cannot become the target.
                if (iconContext.TargetData.IsModifying == true)
                    return;

                // The current target is unchecked first. If the click hit that same item, the slot
                // is cleared and the click acts as a toggle off; otherwise the new item replaces
                // it. Example: with A selected, clicking B unchecks A and shows B; clicking B
                // again leaves the slot empty.
                if (this.SelectedItemControl.ItemContext != null)
                {
                    //g 1미만 선택상태인 것은 해체해두고 있는다.
                    this.DeselectItem(this.SelectedItemControl.ItemContext);
                    //g 선택상태인 것이 자기 자신이라면 선택해제 상태가 된다.
                    if (this.SelectedItemControl.ItemContext.TargetData == iconContext.TargetData)
                    {
                        this.SelectedItemControl.Clear();
                        return;
                    }
                }

                if (iconContext.TargetData != null)
                {
                    //g 현재 클릭한 아이를 선택한다.
                    this.SelectItem(iconContext);
                }
            }
        }

        private void SelectedIconClickHandler(StandardIconHandler icon, bool isLongPress)
        {
            // Tapping the filled slot undoes the selection. The list entry is found by reference
            // on TargetData and unchecked, and the slot is cleared even when no entry matched.
            // Taps on an empty slot are ignored.
            if (icon.TargetItemData != null)
            {
                if (isLongPress == true)
                {
                    //g 팝업 상세보기 화면
                    UiWinPopUpEquipDetail.Create(icon.TargetItemData);
                    return;
                }

                //g 선택한 아이템의 context
                var targetIconContext = this.inventoryController.IconDataList.FirstOrDefault(x => x.TargetData == icon.TargetItemData);

                //g 인벤창에 해당 컨텍스트가 존재할때
                if (targetIconContext != null)
                {
                    this.DeselectItem(targetIconContext);
                }

                //g 선택 창을 지운다.
                this.SelectedItemControl.Clear();
            }
        }

        /// <summary>
        /// Matches by InstanceID rather than by reference, so a different instance of the same item
        /// still finds its entry. A null item or no match leaves the selection unchanged, and no
        /// earlier selection is unchecked here.
        /// </summary>
        public void TrySelectIcon(ItemInstance item)
        {
            if(item != null)
            {
                var targetIconContext = inventoryController.IconDataList.FirstOrDefault(r => r.TargetData.InstanceID == item.InstanceID);
                if (targetIconContext != null)
                {
                    this.SelectItem(targetIconContext);
                }
            }
        }

        private void SelectItem(InventoryIconContext<ItemInstance> iconContext)
        {
            // The checked flag and dimmed button mark the entry in the list, and SetItem then
            // shows it in the slot and records it as ItemContext.
            iconContext.IsChecked = true;
            iconContext.IsButtonColorActive = false;

            this.SelectedItemControl.SetItem(iconContext);
        }

        private void DeselectItem(InventoryIconContext<ItemInstance> iconContext)
        {
            //g 아이템이 인벤창에 남아있을때, 그것은 1미만 선택상태인 것은 해체해두고 있는다.
            iconContext.IsChecked = false;
            // Restores the entry's look in the list only. SelectedItemControl is untouched, so
            // callers clear or replace the slot themselves.
            iconContext.IsButtonColorActive = true;
        }

        public void OnSelectCatalystButtonClicked()
        {
            // With no target chosen, the player is prompted and no popup opens.
            if (this.SelectedItemControl.ItemContext == null)
            {
                //g 해당 메세지를 띄우면서, 매개 변수로 들어간 string 값은 ConstString.UI_Blacksmith_SelectTarget 값이다.
                // "재감정을 진행할 장비를 선택해 주세요."
                UiWinSimpleNotification.CreateA1(ConstString.UI_Blacksmith_SelectTarget);
                return;
            }

            var item = this.SelectedItemControl.ItemContext.TargetData;
            // Refresh is handed to the popup as its callback, so this tab can unsubscribe, clear
            // and rebuild its list afterwards.
            UiWinPopUpSelectCatalyst.Create(item, this.Refresh);
        }

        public void CloseTab()
        {
            this.inventoryController.Filter -= this.FilterItem;
            this.inventoryController.Clicked -= this.OnInventoryItemClicked;
            // Handlers are removed before the list is cleared, so the next Initialize adds each
            // one only once.
            this.inventoryController.Clear();
        }

        private void Refresh()
        {
            // The order matters. Running Initialize before CloseTab would leave both handlers
            // subscribed twice.
            this.CloseTab();
            this.Initialize();
        }
    }
}
