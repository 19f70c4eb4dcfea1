/*
 * Popup that lets the player choose whether a stamina refill is paid with gems or friendship
 * points, and reports the choice through callbacks. Create pushes the window, and Init stores the
 * handlers, sets the texts and cost items, and preselects the gem option. The two selection
 * handlers keep the highlight icons and the stored refill type in step, and OK or Cancel closes
 * the window before passing that type on.
 */
using UnityEngine;

public class UIWinPopUpStaminaRefillCostSelect : UiWindow
{
    public UILabel TitleLabel;
    public UILabel MessageLabel;
    public UILabel CancelButtonLabel;
    public UILabel ConfirmButtonLabel;

    public UISelectBoxListItem UseGemItem;
    public UISelectBoxListItem UseFriendshipItem;

    public delegate void CallbackDelegate(Inn.Network.API.Definitions.Types.StaminaRefillType type);

    public CallbackDelegate OkHandler;
    public CallbackDelegate CancelHandler;

    /// <summary>
    /// Current selection; it starts as Gem because Init ends by calling OnClicked_UseGem.
    /// </summary>
    Inn.Network.API.Definitions.Types.StaminaRefillType refillType;

    public static UIWinPopUpStaminaRefillCostSelect Create(CallbackDelegate okHandler = null, CallbackDelegate cancelHandler = null)
    {
        // Load UI
        UIWinPopUpStaminaRefillCostSelect window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/PopUp/WinPopUpStaminaRefillCostSelect") as UIWinPopUpStaminaRefillCostSelect;
        window.Init(okHandler, cancelHandler);
        window.Show();

        return window;
    }

    private void Init(CallbackDelegate okHandler, CallbackDelegate cancelHandler)
    {
        OkHandler = okHandler;
        CancelHandler = cancelHandler;

        TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        MessageLabel.text = ConstString.UI_StaminaRefillMsg;
        ConfirmButtonLabel.text = ConstString.Confirm;
        CancelButtonLabel.text = ConstString.Cancel;

        // The cost amounts are passed to the list items as given.
        UseGemItem.Init(Inn.Network.API.Definitions.Types.CostType.Gem, 100);
        UseFriendshipItem.Init(Inn.Network.API.Definitions.Types.CostType.FriendshipPoint, 400);

        OnClicked_UseGem();
    }

    public void OnClicked_OK()
    {
        // The window is closed before the handler runs; with a null handler the click only closes
        // it.
        OnButtonClicked_Base_Close();

        if (OkHandler != null)
        {
            OkHandler(refillType);
        }
    }

    public void OnClicked_Cancel()
    {
        OnButtonClicked_Base_Close();

        if (CancelHandler != null)
        {
            // Cancel also reports the currently selected type.
            CancelHandler(refillType);
        }
    }

    public void OnClicked_UseGem()
    {
        UseGemItem.SelectedIcon.SetActive(true);
        UseFriendshipItem.SelectedIcon.SetActive(false);
        refillType = Inn.Network.API.Definitions.Types.StaminaRefillType.Gem;
    }

    public void OnClicked_UseFriendship()
    {
        UseGemItem.SelectedIcon.SetActive(false);
        UseFriendshipItem.SelectedIcon.SetActive(true);
        // The friendship option is reported as the StaminaCapsule refill type.
        refillType = Inn.Network.API.Definitions.Types.StaminaRefillType.StaminaCapsule;
    }
}
