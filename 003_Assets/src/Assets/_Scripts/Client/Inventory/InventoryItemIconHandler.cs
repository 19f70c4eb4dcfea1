/*
 * Inventory slot for one ItemInstance, showing a rarity background, icon, rarity stars, stack
 * count and a checked overlay. UpdateFrom fills the slot and resets its selection, and SetEmpty
 * blanks it. Start subscribes to a ClickOnDragViewHandler on the same GameObject. A click reaches
 * ClickHandler only while the slot is enabled and CanClickItemButton agrees. SetChecked keeps the
 * IsChecked field in step with the overlay.
 */
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class InventoryItemIconHandler : MonoBehaviour
{
    //< field
    public UILabel MainValueLabel;      // main value label

    public UILabel StackCountLabel;     // 스택 카운트 표시용

    public UISprite BackgroundSprite;
    public UISprite IconSprite;
    public UISprite RaritySprite;
    public UISprite OverlaySprite;

    /// <summary>
    /// The field is hidden in the Inspector, but Unity still serializes it because it is public.
    /// </summary>
    [HideInInspector] 
    public bool IsChecked = false;

    private bool isButtonEnabled;

    public ItemInstance TargetItemInstance;
    public InventoryItemIconClickHandlerInterface ClickHandler;

    #region method

    void Start()
    {
        ClickOnDragViewHandler clickOn = gameObject.GetComponent<ClickOnDragViewHandler>();
        if (clickOn != null)
            clickOn.OnClickedEvent += new ClickOnDragViewHandler.OnClickEventHandler(clickOn_OnClickedEvent);
    }

    /// <summary>
    /// The IsButtonEnabled value cached at the last refill is checked first, then the handler is
    /// asked again.
    /// </summary>
    private void clickOn_OnClickedEvent(GameObject gObject, bool isLongPress)
    {
        if (!IsButtonEnabled)
            return;

        if (ClickHandler != null && ClickHandler.CanClickItemButton(this))
            ClickHandler.OnItemClicked(this, isLongPress);
    }

    #endregion

    #region INTERFACE

    public void SetEmpty()
    {
        ClickHandler = null;
        // With both cleared, later clicks do nothing and the slot no longer refers to any item.
        TargetItemInstance = null;
        
        MainValueLabel.text = string.Empty;
        StackCountLabel.text = string.Empty;

        BackgroundSprite.spriteName = "Background_Blank";
        IconSprite.spriteName = string.Empty;
        RaritySprite.spriteName = string.Empty;
        
        if (OverlaySprite.gameObject.activeSelf)
            OverlaySprite.gameObject.SetActive(false);
    }

    public void UpdateFrom(InventoryItemIconClickHandlerInterface clickHandler, ItemInstance itemInstance)
    {
        if (itemInstance == null)
        {
            SetEmpty();
            return;
        }
        

        ClickHandler = clickHandler;

        // Each refill starts unselected, so a reused slot drops the previous item's check.
        IsChecked = false;
        SetChecked(false);
        if (OverlaySprite.gameObject.activeSelf)
            OverlaySprite.gameObject.SetActive(false);

        TargetItemInstance = itemInstance;

        // visual
        BackgroundSprite.spriteName = "Background_" + itemInstance.ItemRarity;
        BackgroundSprite.MarkAsChanged();

        // icon
        IconSprite.spriteName = itemInstance.BaseSpec.IconName;
        IconSprite.MarkAsChanged();

        // rarity
        RaritySprite.spriteName = "Star_" + itemInstance.ItemRarity;
        RaritySprite.MarkAsChanged();

        // enabled button
        if (ClickHandler != null)
            IsButtonEnabled = clickHandler.CanClickItemButton(this);
        else
            isButtonEnabled = false;
            

        // A count of 1 or less shows nothing, while 5 shows "5".
        if (itemInstance.StackCount > 1)
            StackCountLabel.text = itemInstance.StackCount.ToString();
        else
            StackCountLabel.text = string.Empty;
    }

    public bool IsButtonEnabled
    {
        get { return isButtonEnabled; }
        // All three sprites share one tint, so the whole slot reads as enabled or disabled.
        set
        {
            isButtonEnabled = value;
            if (isButtonEnabled)
            {
                BackgroundSprite.color = Color.white;
                IconSprite.color = Color.white;
                RaritySprite.color = Color.white;
            }
            else
            {
                BackgroundSprite.color = Color.gray;
                IconSprite.color = Color.gray;
                RaritySprite.color = Color.gray;
            }
        }
    }

    #endregion

    public void ToggleCheckState()
    {
        SetChecked(!IsChecked);
    }

    /// <summary>
    /// Writes the field and the overlay together, so IsChecked and the overlay agree after every
    /// call.
    /// </summary>
    public void SetChecked(bool isChecked)
    {
        IsChecked = isChecked;
        if (isChecked)
        {
            if (!OverlaySprite.gameObject.activeSelf)
                OverlaySprite.gameObject.SetActive(true);
        }
        else
        {
            if (OverlaySprite.gameObject.activeSelf)
                OverlaySprite.gameObject.SetActive(false);
        }
    }
}
