/*
 * A dropdown selector. OpenComboBox shows the click shield and the button list, and CloseComboBox
 * hides them. SelectButton stores the choice, updates the label, notifies the handler and closes
 * the list. ConvertUiString maps each button type to display text and is shared with the option
 * buttons.
 */
using System;
using UnityEngine;

public class UiComboBox : MonoBehaviour
{
    public enum ButtonType
    {
        SortByRarity,
        SortByReinforceLevel,
        SortByEquipped,//장착가능
        NoFilter,
		OnlyWeaponFilter,
        OnlyArmorFilter,
        OnlyAccessoryFilter,
        OnlyDealerFilter,
        OnlyTankerFilter,
        OnlySupporterFilter,
        OnlyArcherFilter,
        OnlyMagicianFilter,
        Korean,
        English,
        Indonesian,
    }

    /// <summary>
    /// Shown and hidden together with the button list.
    /// </summary>
    public GameObject ClickShield;
    public GameObject ButtonList;

    public ButtonType CurrentSelectedButtonType;
    public UILabel CurrentSelectedButtonLabel;

    /// <summary>
    /// This may be null, and SelectButton checks for that before invoking it.
    /// </summary>
    public Action<ButtonType> OnButtonSelectedHandler;

    public void OpenComboBox()
    {
        ClickShield.SetActive(true);
        ButtonList.SetActive(true);
    }

    public void CloseComboBox()
    {
        ButtonList.SetActive(false);
        ClickShield.SetActive(false);
    }

    /// <summary>
    /// The handler runs before the list closes. Without a handler, the choice is still stored and
    /// shown.
    /// </summary>
    public void SelectButton(ButtonType selectedButtonType)
    {
        CurrentSelectedButtonType = selectedButtonType;
        CurrentSelectedButtonLabel.text = ConvertUiString(selectedButtonType);
        if (OnButtonSelectedHandler != null)
            OnButtonSelectedHandler(CurrentSelectedButtonType);

        CloseComboBox();
    }

    /// <summary>
    /// Every enum member has a case, so the empty default is reached only by values outside the
    /// enum. The language entries return fixed literals, while all other entries come from
    /// ConstString.
    /// </summary>
    public static string ConvertUiString(ButtonType buttonType)
    {
        switch (buttonType)
        {
        case UiComboBox.ButtonType.SortByEquipped:
            return ConstString.UI_SortByEquippedButtonText;
        case UiComboBox.ButtonType.SortByRarity:
            return ConstString.UI_EquipSorting_Rarity;
        case UiComboBox.ButtonType.SortByReinforceLevel:
            return ConstString.UI_EquipSorting_Level;
        case UiComboBox.ButtonType.NoFilter:
            return ConstString.UI_NoFilterButtonText;
        case UiComboBox.ButtonType.OnlyArmorFilter:
            return ConstString.UI_OnlyArmorFilterButtonText;
        case UiComboBox.ButtonType.OnlyAccessoryFilter:
            return ConstString.UI_OnlyAccessoryFilterButtonText;
        case UiComboBox.ButtonType.OnlyDealerFilter:
            return ConstString.UI_OnlyDealerFilterButtonText;
        case UiComboBox.ButtonType.OnlyTankerFilter:
            return ConstString.UI_OnlyTankerFilterButtonText;
        case UiComboBox.ButtonType.OnlySupporterFilter:
            return ConstString.UI_OnlySupporterFilterButtonText;
        case UiComboBox.ButtonType.OnlyArcherFilter:
            return ConstString.UI_OnlyArcherFilterButtonText;
        case UiComboBox.ButtonType.OnlyMagicianFilter:
            return ConstString.UI_OnlyMagicianFilterButtonText;
        case UiComboBox.ButtonType.OnlyWeaponFilter:
            return ConstString.UI_OnlyWeaponFilterButtonText;

        case ButtonType.English:
            return "ENG";
        case ButtonType.Korean:
            return "한글";
        case ButtonType.Indonesian:
            return "IDN";
        default:
            return String.Empty;
        };
    }
}
