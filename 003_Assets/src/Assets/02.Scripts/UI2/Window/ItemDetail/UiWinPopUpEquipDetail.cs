/*
 * Opens an equipment detail popup for one item instance. Both factory methods push the window,
 * store the item, and then run Init and Show. Init fills the shared item-info panel, the
 * owner-hero section, the equippable class icons and the formatted price. Create picks the prefab
 * variant with an owner-hero section when the item is equipped by a hero. CreateForArenaResult
 * always uses the plain variant and sets a flag that makes SetOwnerHeroInfo skip the hero section.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using UnityEngine;

public class UiWinPopUpEquipDetail : UiWindow
{
    public UiWinPopUpEquipDetailItemInfo EquipmentStat;
    public UISprite[] EquippableClasses;
    public UILabel ItemValueCostLabel;
    public UILabel EquipedInfoTitle;
    public StandardIconDefaultHolder OwnerHeroIcon;

    ItemInstance targetItem;
    bool isArenaResult;

    public static UiWinPopUpEquipDetail Create(ItemInstance item)
    {
        if (item == null)
        {
            return null;
        }

        UiWinPopUpEquipDetail window;

        // A non-zero owner id means a hero has the item equipped, so the layout that has room for
        // the owner hero icon is pushed.
        if (item.OwnerHeroInstanceId != 0)
        {
            window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/ItemDetail/WinPopUpEquipDetailWithHero") as UiWinPopUpEquipDetail;
        }
        else
        {
            window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/ItemDetail/WinPopUpEquipDetail") as UiWinPopUpEquipDetail;
        }

        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.targetItem = item;

        window.Init();
        window.Show();

        return window;
    }

    public static UiWinPopUpEquipDetail CreateForArenaResult(ItemInstance item)
    {
        if (item == null)
        {
            return null;
        }

        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/ItemDetail/WinPopUpEquipDetail") as UiWinPopUpEquipDetail;

        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.targetItem = item;
        // This must be set before Init, because SetOwnerHeroInfo reads it there.
        window.isArenaResult = true;

        window.Init();
        window.Show();

        return window;
    }

    void Init()
    {
        EquipmentStat.Clear();
        EquipmentStat.Icon.Icon.EquipmentIconControl.HideEquippedFlag();
        EquipmentStat.UpdateFrom(targetItem);
        // This runs after UpdateFrom, so the populated icon ends up with its click handler
        // cleared.
        EquipmentStat.Icon.Icon.SetClickHandler(null);


        SetOwnerHeroInfo();

        SetEquippableClassInfo();
        // The "#,##0" pattern adds group separators and no decimals, so 1234567 becomes 1,234,567
        // under a culture that uses commas.
        ItemValueCostLabel.text = targetItem.BaseSpec.Price.ToString("#,##0");
    }

    void SetEquippableClassInfo()
    {
        List<ClassType> list = EquippableClassProcedure.GetEquippableClassTypes(targetItem);

        for (int i = 0; i < list.Count; i++)
        {
            EquippableClasses[i].gameObject.SetActive(true);
            EquippableClasses[i].spriteName = HeroClassIconImageNameProcedure.GetClassSpriteName(list[i]);
        }

        // With 2 equippable classes and 4 slots, slots 0 and 1 show class sprites and slots 2 and
        // 3 are hidden.
        for (int i = list.Count; i < EquippableClasses.Length; i++)
        {
            EquippableClasses[i].gameObject.SetActive(false);
        }
    }

    void SetOwnerHeroInfo()
    {
        if (targetItem.OwnerHeroInstanceId == 0)
        {
            return;
        }

        if (isArenaResult)
        {
            return;
        }

        HeroData ownerHero = GameInstance.Instance.PlayerData.HeroManager.FindById(targetItem.OwnerHeroInstanceId);

        EquipedInfoTitle.text = ConstString.UI_EquipDetail_EquippedHeroInfo;
        OwnerHeroIcon.Icon.UpdateFrom(ownerHero, false);
        OwnerHeroIcon.Icon.SetClickHandler(null);
    }
}
