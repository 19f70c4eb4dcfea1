/*
 * Renders a consumable or misc item into the shared standard icon: frame, icon texture, stack
 * count, rarity sprite and quest badge. UpdateFrom always clears first, tagging the handler as
 * Consumable and resetting every part. It then hides the base icon before filling in the item.
 * Clear undoes all of this and brings the base icon back. The icon texture control is built in
 * Awake, so UpdateFrom must not run before Awake.
 */
using Inn.Network.API.Definitions.ItemGen;
using UnityEngine;

public class MiscItemStandardIconControl : MonoBehaviour
{
    public UITexture MainItemIconTexture;
    public UISprite FrameSprite;
    public UILabel CountLabel;
    public UILabel CountLabelBottom;
    public UISprite RaritySprite;
    public GameObject NewSprite;
    public ItemSellCostControl SellCostControl;
    public ItemStateLabelControl StateLabelControl;
    private StandardIconItemIconTextureControl itemIconControl;

    public ItemInstance TargetItem;
    public StandardIconHandler BaseIcon;
    
    /// <summary>
    /// Sets the count location to Normal by default; a location changed on BaseIcon later decides
    /// which count label UpdateFrom uses.
    /// </summary>
    private void Awake()
    {
        itemIconControl = new StandardIconItemIconTextureControl(MainItemIconTexture);
        BaseIcon.SetItemCountLocationType(ItemCountShowLocationType.Normal);
    }

    public void DefaultClickHandler()
    {
        if (TargetItem == null)
            return;

        UiWinPopUpConsumableDetail.Create(TargetItem);
    }

    public void UpdateFrom(ItemInstance itemData, bool forDisplay)
    {
        Clear(HandlerType.Consumable);

        TargetItem = itemData;

        // Clear has just re-shown the base icon; hiding it here means a null item leaves the slot
        // with every part off.
        BaseIcon.HideBaseIcon();

        if (itemData == null)
        {
            return;
        }
        
        // 프레임 표시
        FrameSprite.gameObject.SetActive(true);
        
        FrameSprite.spriteName = "ui_icon_frame_normal";
        
        // Display-only icons get no count, and any count location other than these two also shows
        // none.
        if (!forDisplay)
        {
            if (BaseIcon.ItemCountLocationType == ItemCountShowLocationType.CenterBottom)
            {
                CountLabelBottom.gameObject.SetActive(true);
                CountLabelBottom.text = TargetItem.StackCount.ToString();
            }
            else if (BaseIcon.ItemCountLocationType == ItemCountShowLocationType.Normal)
            {
                CountLabel.gameObject.SetActive(true);
                CountLabel.text = TargetItem.StackCount.ToString();
            }
        }

        // 아이템 이미지 표시
        MainItemIconTexture.gameObject.SetActive(true);
        
        // The texture is assigned asynchronously, so the image can appear after this method
        // returns.
        itemIconControl.Set(TargetItem.BaseSpec.IconName);

        //소비아이템도 희귀도 표시
        RaritySprite.gameObject.SetActive(true);
        RaritySprite.spriteName = RarityIconNameProcedure.RaritySpriteName(TargetItem.ItemRarity);
        // The quest badge is set after Clear reset the state label, so only quest items end up
        // with state text.
        if (itemData.BaseSpec.QuestType == ItemQuestType.HT0001)
        {
            StateLabelControl.SetQuestItemState();
        }
    }

    private void Clear(HandlerType handlerType)
    {
        BaseIcon.SetIconType(handlerType);
        
        Clear();
    }

    public void ShowNewMark()
    {
        NewSprite.gameObject.SetActive(true);
    }

    public void HideNewMark()
    {
        NewSprite.gameObject.SetActive(false);
    }

    public void Clear()
    {
        // Nothing is reset when BaseIcon is null; TargetItem then keeps its value.
        if (BaseIcon != null && BaseIcon.gameObject != null)
        {
            TargetItem = null;

            MainItemIconTexture.gameObject.SetActive(false);
            FrameSprite.gameObject.SetActive(false);
            CountLabel.gameObject.SetActive(false);
            CountLabelBottom.gameObject.SetActive(false);
            RaritySprite.gameObject.SetActive(false);
            HideNewMark();
            SellCostControl.ClearSellCost();
            StateLabelControl.ClearStateLabel();
            BaseIcon.ShowBaseIcon();
            BaseIcon.ShowContents();
        }
    }

    public void SetCountLabelColor(Color color)
    {
        CountLabel.color = color;
        CountLabelBottom.color = color;
    }

    /// <summary>
    /// Overrides the text of both count labels without showing them, so the value appears only if
    /// UpdateFrom already activated a label.
    /// </summary>
    public void SetCustomCount(int count)
    {
        CountLabel.text = count.ToString();
        CountLabelBottom.text = count.ToString();
    }
}
