/*
 * Shows one option line of an item in the modify screen and lets the player toggle a "fixed" mark
 * on it, reporting each toggle by option index through OnOptionFixed and OnOptionFixCanceled. Init
 * fills the labels and resets the row to unfixed. Fixing goes through a confirmation notification,
 * while cancelling takes effect on the click. The owning screen can gray the button out with
 * DisableFixButtonByCountLimit and restore it with EnableFixButton, and both leave an already
 * fixed row as it is.
 */
using System;
using Inn.Network.API.Definitions.ItemGen;
using UnityEngine;

public class UiModifyItemOptionStat : MonoBehaviour
{
    public GameObject Contents;
    public UILabel StatName;
    public UILabel StatValue;

    public UILabel FixButtonLabel;
    public UISprite FixButtonSprite;

    /// <summary>
    /// isFixed picks both the button look and which branch a click takes; isBlocked only matters
    /// while the row is not fixed.
    /// </summary>
    private bool isFixed;
    private bool isBlocked;

    private ItemGenModifySpec modifySpec;
    private int optionIndex;

    public event Action<int> OnOptionFixed;
    public event Action<int> OnOptionFixCanceled;

    public void Init(ItemInstance item, int optionIndex, ItemGenModifySpec modifySpec)
    {
        Contents.SetActive(true);

        // The option id stored at optionIndex in item.Options selects the option definition, and
        // the same index in item.OptionValues supplies its rolled value.
        var option = GameInstance.Instance.ItemGenSpec.OptionMap[item.Options[optionIndex]];

        // UnlockLV is shown one-based, so an UnlockLV of 2 reads "[Lv.3]".
        StatName.text = $"[Lv.{option.UnlockLV + 1}] {GameInstance.Instance.StatNameSpec.FindByType(option.TargetParam)}";
        StatValue.text = "+" + option.GetValueStringForUI(item.OptionValues[optionIndex]);

        this.modifySpec = modifySpec;
        this.optionIndex = optionIndex;

        // isBlocked is not reset directly; EnableFixButton clears it because isFixed was just set
        // to false.
        isFixed = false;
        EnableFixButton();
    }

    public void DisableFixButtonByCountLimit()
    {
        if (!isFixed)
        {
            SetBlockedButton();
            isBlocked = true;
        }
    }

    public void EnableFixButton()
    {
        if (!isFixed)
        {
            SetFixButton();
            isBlocked = false;
        }
    }

    public void Clear()
    {
        Contents.SetActive(false);
    }

    public void OnFixbuttonClicked()
    {
        if (isFixed)
        {
            CancelFix();
        }
        else
        {
            if (isBlocked)
            {
                return;
            }
            // Fix is handed over as the notification's callback, so the row state does not change
            // on this click.
            UiWinSimpleNotification.CreateA1(ConstString.UI_Blcaksmith_OptionFixNotification, Fix);
        }
    }

    /// <summary>
    /// Public, so a direct call marks the row fixed without the isBlocked check made in
    /// OnFixbuttonClicked.
    /// </summary>
    public void Fix()
    {

        isFixed = true;
        SetCancelButton();

        // The null check lets the row work when no listener is attached.
        if (OnOptionFixed != null)
        {
            OnOptionFixed(optionIndex);
        }
    }

    public void CancelFix()
    {
        isFixed = false;
        SetFixButton();

        if (OnOptionFixCanceled != null)
        {
            OnOptionFixCanceled(optionIndex);
        }
    }

    void SetFixButton()
    {
        ButtonSpriteProcedure.SetSmallButtonRed(FixButtonSprite);
        FixButtonLabel.text = ConstString.UI_ModifyFixedButton;
    }

    void SetCancelButton()
    {
        ButtonSpriteProcedure.SetSmallButtonGreen(FixButtonSprite);
        FixButtonLabel.text = ConstString.Cancel;
    }

    void SetBlockedButton()
    {
        ButtonSpriteProcedure.SetSmallButtonGray(FixButtonSprite);
        FixButtonLabel.text = ConstString.UI_ModifyFixButtonBlocked;
    }
}
