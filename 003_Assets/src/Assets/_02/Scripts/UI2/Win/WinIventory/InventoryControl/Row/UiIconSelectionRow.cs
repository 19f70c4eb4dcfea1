/*
 * Splits a list of heroes or items into rows of up to five icons and binds each row's icons to one
 * slice. The controller builds one Data per row, consuming its working list five entries at a
 * time. When the list reuses a row, OnSetItemData hands that Data to the row, which fills, checks
 * and wires the icons. Clicks on an icon go through the Data's handlers, which ask the owning
 * controller whether selection is allowed and report every change back to it, so the controller's
 * selected lists and the icons' check marks stay in step.
 */
using System.Collections.Generic;
using Assets._02.Scripts.HeroManagement;
using Indiecador.LightFormation.Components.Lists.CustomList;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiIconSelectionRow : BaseListItem
{
    /// <summary>
    /// Number of entries each Data takes from the list. UpdateTo indexes Icons directly, so the row
    /// needs at least this many IconHolders.
    /// </summary>
    private const int IconCount = 5;
    public List<GameObject> IconHolders;
    [HideInInspector]
    public List<StandardIconHandler> Icons;

    /// <summary>
    /// Builds one icon under each holder, in holder order, so Icons[i] always sits in
    /// IconHolders[i]. Adding UIDragScrollView lets a drag that starts on an icon still scroll the
    /// list.
    /// </summary>
    private void Awake()
    {
        Icons = new List<StandardIconHandler>();
        for (int i = 0; i < IconHolders.Count; i++)
        {
            GameObject holder = IconHolders[i];

            var newIcon = StandardIconHandler.CreateIconObjectUnder(holder);
            newIcon.gameObject.AddComponent<UIDragScrollView>();
            Icons.Add(newIcon);
        }
    }

    /// <summary>
    /// Anything other than a Data is logged and ignored, which leaves the icons showing whatever
    /// they held before.
    /// </summary>
    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        Data data = obj as Data;
        if (data == null)
        {
            DebugLath.LogError("Failed to convert to UiIconSelectionRow.Data");
            return;
        }

        data.UpdateTo(this);
    }

    /// <summary>
    /// One row's slice of candidates, together with the controller that owns the selection. Only
    /// one of HeroData or ItemData is filled, and IconHandlerType tells which one.
    /// </summary>
    public class Data
    {
        private HandlerType IconHandlerType;
        private List<HeroData> HeroData;
        private List<ItemInstance> ItemData;

        private UiIconSelectionController OwnerController;

        /// <summary>
        /// Takes at most IconCount heroes from the front of heroList and removes them from it, so
        /// the caller can loop until the list is empty. For example, 12 heroes give rows of 5, 5
        /// and 2, and the list then holds 0.
        /// </summary>
        public Data(UiIconSelectionController ownerController, List<HeroData> heroList)
        {
            this.OwnerController = ownerController;

            this.IconHandlerType = HandlerType.Hero;
            this.HeroData = new List<HeroData>();
            if (heroList.Count <= IconCount)
            {
                this.HeroData.AddRange(heroList);
                heroList.Clear();
            }
            else
            {
                for (int i = 0; i < IconCount; i++)
                {
                    this.HeroData.Add(heroList[i]);
                }
                heroList.RemoveRange(0, IconCount);
            }
        }

        /// <summary>
        /// Same slicing as the hero constructor, but for items. The row is always marked Equipment,
        /// whatever the items' category.
        /// </summary>
        public Data(UiIconSelectionController ownerController, List<ItemInstance> itemList)
        {
            this.OwnerController = ownerController;

            this.IconHandlerType = HandlerType.Equipment;
            this.ItemData = new List<ItemInstance>();
            if (itemList.Count <= IconCount)
            {
                this.ItemData.AddRange(itemList);
                itemList.Clear();
            }
            else
            {
                for (int i = 0; i < IconCount; i++)
                {
                    this.ItemData.Add(itemList[i]);
                }
                itemList.RemoveRange(0, IconCount);
            }
        }

        /// <summary>
        /// Fills the first Count icons from the slice and clears the rest to the background of that
        /// type. With 2 entries, icons 0 and 1 get data and icons 2 to 4 are cleared. Check state
        /// comes from the controller, not from the icon, because a reused row's icon may still
        /// carry an earlier hero's check.
        /// </summary>
        public void UpdateTo(UiIconSelectionRow row)
        {
            int startIndex = 0;

            switch (IconHandlerType)
            {
                case HandlerType.Hero:
                    for (; startIndex < HeroData.Count; startIndex++)
                    {
                        StandardIconHandler icon = row.Icons[startIndex];

                        // Both label calls run before UpdateFrom, so the new hero's state is drawn
                        // with these settings.
                        icon.HeroStateLabelControl.SetUpdatingStateLabelForHero();
                        icon.HeroStateLabelControl.SetUpdatingBlindByHeroState();

                        icon.UpdateFrom(this.HeroData[startIndex]);
                        icon.CheckControl.SetChecked(this.OwnerController.IsSelected(icon));
                        // Handlers are set again on every bind, so a reused icon reports clicks to
                        // this Data and its controller.
                        icon.SetClickHandler(ClickHandlerForHero);
                    }
                    for (; startIndex < row.Icons.Count; startIndex++)
                    {
                        StandardIconHandler icon = row.Icons[startIndex];
                        icon.ClearAndShowBaseBackgroundImage(HandlerType.Hero);
                    }
                    break;
                case HandlerType.Equipment:
                    for (; startIndex < ItemData.Count; startIndex++)
                    {
                        StandardIconHandler icon = row.Icons[startIndex];

                        icon.UpdateFrom(ItemData[startIndex]);
                        icon.CheckControl.SetChecked(this.OwnerController.IsSelected(icon));
                        icon.SetClickHandler(ClickHandlerForItem);
                    }
                    for (; startIndex < row.Icons.Count; startIndex++)
                    {
                        StandardIconHandler icon = row.Icons[startIndex];
                        icon.ClearAndShowBaseBackgroundImage(HandlerType.Equipment);
                    }
                    break;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// A long touch opens hero management, unless the controller ignores long touches, in which
        /// case it counts as a tap. A tap on a checked icon deselects it. Otherwise the hero must
        /// be in no party, be doing nothing, have no interrupt, fit within the selection limit and
        /// pass the optional validator.
        /// </summary>
        private void ClickHandlerForHero(StandardIconHandler icon, bool isLongTouch)
        {
            HeroData heroData = icon.HeroIconControl.TargetHeroData;
            if (heroData == null)
            {
                return;
            }

            if (isLongTouch == true && this.OwnerController.IgnoreLongTouch == false)
            {
                UiWinHeroManagement.Create(heroData);
            }
            else
            {
                if (icon.CheckControl.IsChecked == true)
                {
                    // The controller is updated before the check mark, so its callbacks run while
                    // the icon still shows its old state.
                    this.OwnerController.OnIconDeselected(icon);
                    icon.CheckControl.SetChecked(false);
                }
                else
                {
                    if (heroData.OwnerPartyID == 0
                    && heroData.ActionType.IsActionType(HeroActionType.DoNothing)
                    && heroData.GetInterruptFlag() == InterruptType.None
                    && this.OwnerController.CanSelectMore())
                    {
                        if (this.OwnerController.ValidateCheckFunctor == null
                            || this.OwnerController.ValidateCheckFunctor(this.OwnerController, icon))
                        {
                            // OnIconSelected runs first because, in single-swap mode, it unchecks
                            // the previously selected icon. The new icon is then checked last.
                            this.OwnerController.OnIconSelected(icon);
                            icon.CheckControl.SetChecked(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like the hero handler, but any item can be selected within the limit. A long touch
        /// opens a detail popup and returns without touching the selection.
        /// </summary>
        private void ClickHandlerForItem(StandardIconHandler icon, bool isLongTouch)
        {
            ItemInstance item = icon.TargetItemData;
            if (item == null)
            {
                return;
            }

            if (isLongTouch == true && this.OwnerController.IgnoreLongTouch == false)
            {
                // Equipment and equipment materials use the equipment detail popup. Every other
                // category uses the consumable popup.
                if (item.BaseSpec.ItemCategory == ItemCategory.EQUIPMENT
                    || item.BaseSpec.ItemCategory == ItemCategory.EQUIPMENT_MATERIAL)
                {
                    UiWinPopUpEquipDetail.Create(item);
                }
                else
                {
                    UiWinPopUpConsumableDetail.Create(item);
                }
                return;
            }

            if (icon.CheckControl.IsChecked == true)
            {
                this.OwnerController.OnIconDeselected(icon);
                icon.CheckControl.SetChecked(false);
            }
            else
            {
                if (this.OwnerController.CanSelectMore())
                {
                    if (this.OwnerController.ValidateCheckFunctor == null
                        || this.OwnerController.ValidateCheckFunctor(this.OwnerController, icon))
                    {
                        this.OwnerController.OnIconSelected(icon);
                        icon.CheckControl.SetChecked(true);
                    }
                }
            }
        }
    }
}
