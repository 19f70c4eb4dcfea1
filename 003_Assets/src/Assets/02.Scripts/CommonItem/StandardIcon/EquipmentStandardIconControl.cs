/*
 * Draws an equipment item on a standard icon from an ItemInstance, or clears it. UpdateFrom clears
 * first, then shows the frame, image, rarity and any reinforce level, and outside display mode it
 * also shows the equipped and status labels. The superior marks decide on their own whether to
 * show. Three flags set by the owner change what later updates show. TargetItem is what
 * StandardIconHandler reads as the icon's item.
 */
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

// The equipment content of a standard icon: item image, frame, rarity, reinforce level and the equipment marks.
public class EquipmentStandardIconControl : MonoBehaviour
{
    public UITexture MainItemIconTexture;
    public UISprite FrameSprite;
    public UISprite RaritySprite;
    public UISprite EmptySlotSprite;
    public UILabel ReinforceLevelLabel;
    public GameObject NewSprite;
    public ItemStateLabelControl StateLabelControl;
    public EquipmentSortTargetPointLabelControl SortTarget;
    public EquipmentStandardIconEquippableIndicator EquippableIndicator;
    public EquipmentStandardIconSuperiorIndicator SuperiorMark;
    public EquipmentStandardIconHasSuperiorCandidateIndicator HasSuperiorMark;
    public StandardIconHandler BaseIcon;

    private StandardIconItemIconTextureControl itemIconControl;
    /// <summary>
    /// These flags are changed by HideEquippedFlag and the two Set methods below. Clear leaves them
    /// alone, so they last for the icon's life.
    /// </summary>
    private bool showEquippedFlag = true;
    private bool isUpdatingStateLabel = false;
    private bool isUpdatingBlindByEquipmentState = false;

    public ItemInstance TargetItem { get; private set; }

    private void Awake()
    {
        itemIconControl = new StandardIconItemIconTextureControl(MainItemIconTexture);
    }

    public void UpdateFrom(ItemInstance itemData, bool forDisplay, bool isButtonColorActive)
    {
        Clear();

        TargetItem = itemData;

        // An empty item shows only the equippable indicator and leaves TargetItem null.
        if (itemData == null)
        {
            EquippableIndicator.SetIndicator();
            return;
        }

        // The owning handler's empty-slot sprite is hidden under the item.
        BaseIcon.HideBaseIcon();

        FrameSprite.gameObject.SetActive(true);
        FrameSprite.spriteName = "ui_icon_frame_normal";

        MainItemIconTexture.gameObject.SetActive(true);
        itemIconControl.Set(itemData.BaseSpec.IconName);

        RaritySprite.gameObject.SetActive(true);
        RaritySprite.spriteName = RarityIconNameProcedure.RaritySpriteName(itemData.ItemRarity);

        if (itemData.ReinforceLevel > 0)
        {
            ReinforceLevelLabel.gameObject.SetActive(true);
            ReinforceLevelLabel.text = string.Format("+{0}", itemData.ReinforceLevel);
        }

        if (!forDisplay)
        {
            // An owner ID of 0 means no hero has the item equipped.
            if (showEquippedFlag && itemData.OwnerHeroInstanceId != 0)
            {
                StateLabelControl.SetEquippedState(itemData.OwnerHeroInstanceId);
            }

            // Status labels are refreshed only for icons opted in through
            // SetUpdatingStateLabelForEquipment or SetUpdatingBlindByEquipmentState.
            if (isUpdatingStateLabel || isUpdatingBlindByEquipmentState)
            {
                StateLabelControl.UpdateEquipmentStatusType(itemData, isUpdatingBlindByEquipmentState, isButtonColorActive);
            }
        }

        SuperiorMark.TryShow();
        HasSuperiorMark.TryShow();
    }

    public void Clear()
    {
        TargetItem = null;

        MainItemIconTexture.gameObject.SetActive(false);
        FrameSprite.gameObject.SetActive(false);
        RaritySprite.gameObject.SetActive(false);
        EmptySlotSprite.gameObject.SetActive(false);
        ReinforceLevelLabel.gameObject.SetActive(false);
        HideNewMark();
        StateLabelControl.ClearStateLabel();
        StateLabelControl.TurnOffEquipStateGroup();
        SortTarget.Hide();
        EquippableIndicator.RemoveIndicator();
        SuperiorMark.Hide();
        HasSuperiorMark.Hide();
    }

    // An empty equipment slot shows the silhouette of what it takes.
    public void SetEmptyEquipmentBackground(ItemSlotType slotType)
    {
        EmptySlotSprite.gameObject.SetActive(true);
        // The sprite name is the prefix followed by the slot type's name in lower case, so every
        // slot type needs a sprite named that way.
        EmptySlotSprite.spriteName = "ui_img_slot_" + slotType.ToString().ToLower();
    }

    public void HideEquippedFlag()
    {
        showEquippedFlag = false;
        StateLabelControl.TurnOffEquipStateGroup();
    }

    public void SetUpdatingStateLabelForEquipment()
    {
        isUpdatingStateLabel = true;
    }

    public void SetUpdatingBlindByEquipmentState()
    {
        isUpdatingBlindByEquipmentState = true;
    }

    public void SetSortType(ParamType sortType)
    {
        SortTarget.SetSortType(sortType);
    }

    public void ShowNewMark()
    {
        NewSprite.SetActive(true);
    }

    public void HideNewMark()
    {
        NewSprite.SetActive(false);
    }
}
