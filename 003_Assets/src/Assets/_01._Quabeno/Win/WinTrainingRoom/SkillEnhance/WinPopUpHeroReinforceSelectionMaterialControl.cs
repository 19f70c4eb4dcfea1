/*
 * Drives one material slot of a reinforce popup. It shows how many of a misc item the player holds
 * and lets the player use or restore units one at a time. usedCount moves between zero and
 * stackCount, and the use and restore buttons are switched on or off from that range. Each change
 * redraws the remaining count and raises OnItemCountChanged with the kept item instance and the
 * new used count. The reinforce info's max-level events turn use off and back on.
 */
using Inn.Network.API.Definitions.ItemGen;
using System;
using UnityEngine;

public class WinPopUpHeroReinforceSelectionMaterialControl : MonoBehaviour
{
    public StandardIconDefaultHolder IconHandler;
    public UISprite UseButtonSprite;
    public UISprite RestoreButtonSprite;
    public UILabel UsedCountLabel;

    public event Action<ItemInstance, int> OnItemCountChanged;

    private bool usable;
    private bool restorable;

    private int usedCount;
    private int stackCount;

    private ItemInstance item;
    public void Init(ItemGenBaseSpec spec, WinPopUpHeroReinforceInfo reinforceInfo)
    {
        // A null spec leaves an empty slot with both buttons disabled.
        if (spec == null)
        {
            IconHandler.Icon.ClearAndShowBaseBackgroundImage();
            UsedCountLabel.text = string.Empty;
            DisableUse();
            DisableRestore();

            return;
        }

        // Adds up StackCount across all inventory instances with this UniqueIndex, so separate
        // stacks form one pool; stacks of 3 and 5 give a stackCount of 8. Only the first instance
        // is stored in item and passed to listeners.
        var itemInstanceList = GameInstance.Instance.PlayerData.InventoryData.FindMiscItems(spec.UniqueIndex);
        stackCount = 0;
        for (int i = 0; i < itemInstanceList.Count; i++)
        {
            stackCount += itemInstanceList[i].StackCount;
        }

        if (itemInstanceList.Count > 0)
        {
            item = itemInstanceList[0];
        }

        IconHandler.Icon.UpdateFrom(spec);
        IconHandler.Icon.MiscItemIconControl.SetCountLabelColor(Color.white);
        IconHandler.Icon.MiscItemIconControl.SetCustomCount(stackCount);

        if (stackCount <= 0)
        {
            DisableUse();
        }
        else
        {
            EnableUse();
        }
        
        DisableRestore();

        usedCount = 0;
        UsedCountLabel.text = string.Format(ConstString.UI_Count, usedCount);

        reinforceInfo.OnMaxLevelReached += OnMaxLevelReached;
        reinforceInfo.OnLevelDecreasedFromMax += OnLevelDecreasedFromMax;
    }

    private void UseItem()
    {
        usedCount += 1;

        UsedCountLabel.text = string.Format(ConstString.UI_Count, usedCount);
        EnableRestore();
        IconHandler.Icon.MiscItemIconControl.SetCountLabelColor(Color.red);
        // With a stackCount of 8, the eighth use brings usedCount to 8 and disables the use
        // button.
        if (usedCount >= stackCount)
        {
            DisableUse();
        }

        RefreshItemCount();

        if (OnItemCountChanged != null)
        {
            OnItemCountChanged(item, usedCount);
        }
    }

    private void RestoreItem()
    {
        usedCount -= 1;

        UsedCountLabel.text = string.Format(ConstString.UI_Count, usedCount);
        // Use is re-enabled because restoring one unit leaves usedCount below stackCount. When the
        // count drops back to zero, the count colour returns to white and restore is disabled.
        EnableUse();
        if (usedCount <= 0)
        {
            IconHandler.Icon.MiscItemIconControl.SetCountLabelColor(Color.white);
            DisableRestore();
        }

        RefreshItemCount();

        if (OnItemCountChanged != null)
        {
            OnItemCountChanged(item, usedCount);
        }
    }

    private void RefreshItemCount()
    {
        // Shows the units still available; a stackCount of 8 with a usedCount of 3 displays 5.
        int countSource = stackCount - usedCount;
        IconHandler.Icon.MiscItemIconControl.SetCustomCount(countSource);
    }

    public void OnUseButtonClicked()
    {
        // The usable and restorable flags, not the sprites, decide whether a click does anything.
        if (usable)
        {
            UseItem();
        }
    }

    public void OnRestoreButtonClicked()
    {
        if (restorable)
        {
            RestoreItem();
        }
    }

    private void EnableUse()
    {
        usable = true;
        ButtonSpriteProcedure.SetTopbarBuyButtonSprite(UseButtonSprite);
    }

    private void DisableUse()
    {
        usable = false;
        ButtonSpriteProcedure.SetTopbarBuyButtonDisableSprite(UseButtonSprite);
    }

    private void EnableRestore()
    {
        restorable = true;
        ButtonSpriteProcedure.SetSubtractionButtonSprite(RestoreButtonSprite);
    }

    private void DisableRestore()
    {
        restorable = false;
        ButtonSpriteProcedure.SetSubtractionButtonDisableSprite(RestoreButtonSprite);
    }

    private void OnMaxLevelReached()
    {
        DisableUse();
    }

    private void OnLevelDecreasedFromMax()
    {
        // Use comes back only if unused units remain, so leaving max level never allows using more
        // units than the player holds.
        if(usedCount < stackCount)
        {
            EnableUse();
        }
    }
}
