/*
 * Shows the unequip choice for an item and reports the player's pick back through a callback.
 * Create pushes the window, keeps the callback and fills it from the item before showing it. Init
 * looks up the unequip material for the item's rarity and the gold cost from a table. Each button
 * checks its own cost against what the player owns, then Confirm hides the window and calls back,
 * while Cancel closes without calling back.
 */
using System;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

// Taking an equipment off a hero costs an unequip material of the item's grade, or gold instead.
// The choice is handed on as the gold to use (0: the material).
public class UIWinPopUpUnequipItem : UiWindow
{
    public UILabel TitleLabel;
    public UILabel InfoLabel;
    public StandardIconDefaultHolder ItemIcon;
    public StandardIconDefaultHolder MaterialIcon;
    public UILabel MaterialCountLabel;
    public CheckCost GoldCost;
    public UILabel UseMaterialButtonLabel;
    public UILabel UseGoldButtonLabel;

    private ItemGenBaseSpec materialSpec;
    private int goldCost;
    private Action<int> onConfirm;

    public static UIWinPopUpUnequipItem Create(ItemInstance item, Action<int> onConfirm)
    {
        // The prefab at that path must carry this component, because the as-cast gives null
        // otherwise.
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_UIWinPopUpUnequipItem) as UIWinPopUpUnequipItem;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        // The callback is stored before Show, so it is in place before any button can be pressed.
        window.onConfirm = onConfirm;
        window.Init(item);
        window.Show();

        return window;
    }

    private void Init(ItemInstance item)
    {
        TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        InfoLabel.text = ConstString.UI_EquipmentUnequipInfo;
        UseMaterialButtonLabel.text = ConstString.Confirm;
        UseGoldButtonLabel.text = ConstString.Confirm;

        ItemIcon.Icon.UpdateFrom(item, true);
        ItemIcon.Icon.SetClickHandler(null);

        // The material is found by sub-category and the item's rarity. It may be null, in which
        // case the icon shows an empty consumable background and MaterialCount stays 0.
        materialSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(ItemSubCategory.MATERIAL_UNEQUIP, item.ItemRarity);
        if (materialSpec != null)
        {
            MaterialIcon.Icon.UpdateFrom(materialSpec, true);
            // Shows owned over needed, e.g. "3/1" when three materials are in the inventory.
            MaterialCountLabel.text = string.Format("{0}/1", MaterialCount());
        }
        else
        {
            MaterialIcon.Icon.ClearAndShowBaseBackgroundImage(HandlerType.Consumable);
            MaterialCountLabel.text = "0/1";
        }

        // The rarity is clamped to the table's indices. With a table of 5 costs, rarity 7 takes
        // index 4 and a negative rarity takes index 0.
        int costIndex = Mathf.Clamp((int)item.ItemRarity, 0, SharedConstants.UnequipGoldCost.Length - 1);
        goldCost = SharedConstants.UnequipGoldCost[costIndex];
        GoldCost.SetAmount(goldCost);
    }

    private int MaterialCount()
    {
        if (materialSpec == null)
        {
            return 0;
        }
        return GameInstance.Instance.PlayerData.InventoryData.GetMiscItemTotalCount(materialSpec.UniqueIndex);
    }

    public void OnClickedUseMaterial()
    {
        // One material is needed, so with no material spec this always shows the notification.
        if (MaterialCount() < 1)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_NotEnoughMaterial);
            return;
        }

        Confirm(0);
    }

    public void OnClickedUseGold()
    {
        // Checks the player's gold against the amount set in Init.
        if (!GoldCost.CanPass())
        {
            CommonProcedure.CreateNotEnoughGoldPopUp();
            return;
        }

        Confirm(goldCost);
    }

    public void OnClickedCancel()
    {
        // Closes without calling onConfirm.
        OnButtonClicked_Base_Close();
    }

    private void Confirm(int useGold)
    {
        // Hide comes first, so the window is already down when the callback runs.
        Hide();

        if (onConfirm != null)
        {
            onConfirm(useGold);
        }
    }
}
