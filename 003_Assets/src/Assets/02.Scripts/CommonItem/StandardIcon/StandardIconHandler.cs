/*
 * One icon prefab shows a hero, an equipment item or a misc item through the matching control, and
 * tracks its type, gray state and taps. The UpdateFrom overloads pick the type from the data and
 * hand off to a control. ClearAndShowBaseBackgroundImage empties all the controls and shows the
 * empty-slot sprite. A hold of half a second in real time fires a long press from Update, and the
 * release after it is ignored. Empty icons ignore taps unless SetClickableEvenWithNullData was
 * called.
 */
using System;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

// The common icon of a hero, an item or a currency; one control per kind of content.
public class StandardIconHandler : MonoBehaviour
{
    private const string prefabPath = "UI2/StandardIcon/StandardIcon";
    private const string baseIconSpriteName = "ui_img_itemslot";
    private const string unavailableFormationSpriteName = "ui_img_itemslot_lock";
    private const float longPressSeconds = 0.5f;

    public UISprite BaseIconSprite;
    public GameObject Contents;
    public UILabel FormationNumberLabel;

    public HeroStandardIconControl HeroIconControl;
    public EquipmentStandardIconControl EquipmentIconControl;
    public MiscItemStandardIconControl MiscItemIconControl;
    public OtherItemStandardIconControl OtherItemIconControl;
    public StandardIconCheckControl CheckControl;
    public StandardIconFaderControl FaderControl;
    public ItemSellCostControl ItemSellCostControl;
    public HeroStateLabelControl HeroStateLabelControl;

    /// <summary>
    /// Raised only when SetButtonColorForActive or SetButtonColorForUnactive changes
    /// IsButtonColorActive.
    /// </summary>
    public event Action<StandardIconHandler> ButtonColorStatusChanged;

    private Action<StandardIconHandler, bool> clickHandler;
    private StandardIconClickHandler clickHandlerType = StandardIconClickHandler.Default;
    private bool clickableEvenWithNullData = false;
    private bool isPressed = false;
    /// <summary>
    /// Set once a long press fires, so the same press can neither fire again nor also count as a
    /// tap.
    /// </summary>
    private bool longPressFired = false;
    private float pressStartTime;

    public HandlerType IconType { get; private set; }
    public ItemCountShowLocationType ItemCountLocationType { get; private set; }
    /// <summary>
    /// True after Awake and after each clear; the forced gray methods leave it unchanged.
    /// </summary>
    public bool IsButtonColorActive { get; private set; }

    /// <summary>
    /// Only equipment and consumable icons have an item; every other type reads null.
    /// </summary>
    public ItemInstance TargetItemData
    {
        get
        {
            switch (IconType)
            {
                case HandlerType.Equipment:
                    return EquipmentIconControl.TargetItem;
                case HandlerType.Consumable:
                    return MiscItemIconControl.TargetItem;
            }
            return null;
        }
    }

    public static StandardIconHandler CreateIconObjectUnder(GameObject parent)
    {
        return StandardIconProcedure.CreateUnder<StandardIconHandler>(parent, prefabPath);
    }

    private void Awake()
    {
        IsButtonColorActive = true;
    }

    #region Type

    public void SetIconType(HandlerType type)
    {
        IconType = type;
    }

    public void SetItemCountLocationType(ItemCountShowLocationType type)
    {
        ItemCountLocationType = type;
    }

    #endregion

    #region UpdateFrom

    public void UpdateFrom(HeroData hero, bool forDisplay = false)
    {
        SetIconType(HandlerType.Hero);
        // The icon's active state goes along so the state label can gray the icon out.
        HeroIconControl.UpdateFrom(hero, forDisplay, IsButtonColorActive);
    }

    public void UpdateFrom(ItemInstance item, bool forDisplay = false)
    {
        // A null item, an equipment item or a rune goes to the equipment control, so a null item
        // leaves an empty icon of type Equipment.
        if (item != null && !IsEquipment(item.BaseSpec))
        {
            SetIconType(HandlerType.Consumable);
            MiscItemIconControl.UpdateFrom(item, forDisplay);
            return;
        }

        SetIconType(HandlerType.Equipment);
        EquipmentIconControl.UpdateFrom(item, forDisplay, IsButtonColorActive);
    }

    public void UpdateFrom(ItemGenBaseSpec spec, bool forDisplay = false)
    {
        // A spec given without a count shows one item.
        UpdateFrom(spec, 1, forDisplay);
    }

    public void UpdateFrom(ItemGenBaseSpec spec, int count, bool forDisplay)
    {
        if (spec == null)
        {
            // Clears while keeping the current type.
            ClearAndShowBaseBackgroundImage();
            return;
        }

        // Routes the resulting item through the item overload, which picks the control by the
        // item's category.
        UpdateFrom(GameInstance.Instance.ItemGenSpec.CreateMiscItem(spec, count), forDisplay);
    }

    private static bool IsEquipment(ItemGenBaseSpec spec)
    {
        return spec.ItemCategory == ItemCategory.Equipment || spec.ItemCategory == ItemCategory.Rune;
    }

    public void UpdateFormationNumber(int number)
    {
        // Shows a formation slot number over an empty hero icon.
        ClearAndShowBaseBackgroundImage(HandlerType.Hero);
        FormationNumberLabel.gameObject.SetActive(true);
        FormationNumberLabel.text = number.ToString();
    }

    #endregion

    #region Clear / Show / Hide

    public bool IsCleared()
    {
        // Types other than hero, equipment and consumable always count as cleared, so their taps
        // are ignored unless SetClickableEvenWithNullData was called.
        switch (IconType)
        {
            case HandlerType.Hero:
                return HeroIconControl.TargetHeroData == null;
            case HandlerType.Equipment:
            case HandlerType.Consumable:
                return TargetItemData == null;
        }
        return true;
    }

    public void ClearAndShowBaseBackgroundImage()
    {
        ClearAndShowBaseBackgroundImage(IconType);
    }

    public void ClearAndShowBaseBackgroundImage(HandlerType type)
    {
        SetIconType(type);

        // Every control is cleared whatever the type, so a change of type leaves nothing from the
        // last content.
        HeroIconControl.Clear();
        EquipmentIconControl.Clear();
        MiscItemIconControl.Clear();
        OtherItemIconControl.Clear();
        CheckControl.SetChecked(false);
        ItemSellCostControl.ClearSellCost();
        FormationNumberLabel.gameObject.SetActive(false);

        SetBaseIcon(baseIconSpriteName);
        // Resets the active state to true and hides the fader, so a grayed icon returns to normal
        // colors without raising ButtonColorStatusChanged.
        IsButtonColorActive = true;
        FaderControl.Hide();
        ShowBaseIcon();
        ShowContents();
    }

    public void ClearAndShowUnavailableFormationBackgroundImage()
    {
        ClearAndShowBaseBackgroundImage(HandlerType.Hero);
        // The lock sprite replaces the normal slot sprite after the clear, and the type stays
        // Hero.
        SetBaseIcon(unavailableFormationSpriteName);
    }

    public void HideAllContentsToMakeInvisibleIcon()
    {
        HideBaseIcon();
        // Hides the base sprite and all contents; ShowBaseIcon and ShowContents undo it.
        Contents.SetActive(false);
    }

    public void ShowContents()
    {
        Contents.SetActive(true);
    }

    public void SetBaseIcon(string spriteName)
    {
        BaseIconSprite.spriteName = spriteName;
    }

    public void ShowBaseIcon()
    {
        BaseIconSprite.gameObject.SetActive(true);
    }

    public void HideBaseIcon()
    {
        BaseIconSprite.gameObject.SetActive(false);
    }

    // Puts every widget of the icon above the given depth, keeping their order.
    public void RefreshDepth(int depth)
    {
        var widgets = GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgets.Length; i++)
        {
            // Adds to each depth rather than setting it: depths 1, 2 and 5 with 10 become 11, 12
            // and 15, and a second call adds 10 again.
            widgets[i].depth += depth;
        }
    }

    #endregion

    #region Button color

    public void SetButtonColorForActive()
    {
        SetButtonColorActive(true);
    }

    public void SetButtonColorForUnactive()
    {
        SetButtonColorActive(false);
    }

    private void SetButtonColorActive(bool active)
    {
        // Compared before assigning, so the event fires only on a real change, while the fader is
        // set every time.
        bool changed = IsButtonColorActive != active;
        IsButtonColorActive = active;

        if (active)
            SetbuttonColorActiveInForce();
        else
            SetButtonColorUnactiveInForce();

        if (changed && ButtonColorStatusChanged != null)
        {
            ButtonColorStatusChanged(this);
        }
    }

    // Grays the icon out whatever its active state.
    public void SetButtonColorUnactiveInForce()
    {
        // IsButtonColorActive is left as it is, so a later clear or SetButtonColorActive can undo
        // this.
        FaderControl.Show();
    }

    // Shows the icon in its normal colors whatever its active state.
    public void SetbuttonColorActiveInForce()
    {
        FaderControl.Hide();
    }

    #endregion

    #region Click

    public void SetClickHandler(Action<StandardIconHandler, bool> handler)
    {
        clickHandler = handler;
        // Setting a handler also switches the type to Custom; a later SetClickHandlerType can
        // override that.
        clickHandlerType = StandardIconClickHandler.Custom;
    }

    public void SetClickHandlerType(StandardIconClickHandler type)
    {
        clickHandlerType = type;
    }

    public void SetClickableEvenWithNullData()
    {
        clickableEvenWithNullData = true;
    }

    private void OnPress(bool pressed)
    {
        // Called with true on press and false on release; the release stops Update from timing the
        // hold.
        isPressed = pressed;
        if (pressed)
        {
            longPressFired = false;
            // Real time is used, so the half second isn't stretched by a changed time scale.
            pressStartTime = Time.realtimeSinceStartup;
        }
    }

    private void Update()
    {
        // Fires once per press, since longPressFired blocks repeats until the next press resets
        // it.
        if (isPressed && !longPressFired && Time.realtimeSinceStartup - pressStartTime >= longPressSeconds)
        {
            longPressFired = true;
            InvokeClick(true);
        }
    }

    private void OnClick()
    {
        // The release after a long press would also arrive as a click, so it is dropped here.
        if (longPressFired)
            return;

        InvokeClick(false);
    }

    private void InvokeClick(bool isLongPress)
    {
        if (IsCleared() && !clickableEvenWithNullData)
            return;

        switch (clickHandlerType)
        {
            case StandardIconClickHandler.NoClick:
                return;
            case StandardIconClickHandler.Custom:
                // Custom with no handler set does nothing.
                if (clickHandler != null)
                    clickHandler(this, isLongPress);
                return;
        }

        // The Default type falls through to the per-type default action.
        DefaultClickHandler();
    }

    private void DefaultClickHandler()
    {
        // Other types do nothing by default.
        switch (IconType)
        {
            case HandlerType.Hero:
                UIWinPopUpHeroDetail.CreateWithIcons(HeroIconControl.TargetHeroData, null);
                break;
            case HandlerType.Equipment:
                UiWinPopUpEquipDetail.Create(EquipmentIconControl.TargetItem);
                break;
            case HandlerType.Consumable:
                MiscItemIconControl.DefaultClickHandler();
                break;
        }
    }

    #endregion
}
