/*
 * Confirmation popup for spending mileage, with the same flow as the gold version. Create writes
 * the title, the mileage usage template and the message, and stores the handlers. It hands the
 * cost to MileageCost and styles the confirm button from MileageCost.CanPass(). A
 * refresh-triggered reopen re-evaluates that style, and confirm or cancel each hide the window
 * before calling their handler.
 */
using UnityEngine;

public class UiWinSimpleConfirmUseMileage : UiWindow
{
    public UILabel TitleLabel;
    public UILabel UseMessageTemplateLabel;
    public UILabel MessageLabel;
    public CheckCost MileageCost;

    public UILabel ConfirmButtonLabel;
    public UISprite ConfirmButtonSprite;
    public UILabel CancelButtonLabel;
    public GameObject ConfirmButton;

    public delegate void CallbackDelegate();

    private CallbackDelegate okHandler;
    private CallbackDelegate cancelHandler;


    /// <summary>
    /// cancelHandler defaults to null, in which case cancelling only hides the window.
    /// </summary>
    public static UiWinSimpleConfirmUseMileage Create(int cost, string message, CallbackDelegate okHandler, CallbackDelegate cancelHandler = null)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/PopUp/WinSimpleConfirmUseMileage") as UiWinSimpleConfirmUseMileage;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        window.UseMessageTemplateLabel.text = ConstString.UI_UseMileageMessageTemplate;
        window.MessageLabel.text = message;

        window.okHandler = okHandler;
        window.cancelHandler = cancelHandler;
        window.ConfirmButtonLabel.text = ConstString.Confirm;
        window.CancelButtonLabel.text = ConstString.Cancel;

        // Set before the sprite refresh, which asks MileageCost whether the amount can pass.
        window.MileageCost.SetAmount(cost);
        window.RefreshConfirmButtonSprite();

        window.Show();

        return window;
    }


    /// <summary>
    /// Only the confirm button's sprite changes; nothing here blocks ConditionCheckSuccessHandler.
    /// </summary>
    private void RefreshConfirmButtonSprite()
    {
        if (MileageCost.CanPass())
        {
            ButtonSpriteProcedure.SetOkButtonSprite(ConfirmButtonSprite);
        }
        else
        {
            ButtonSpriteProcedure.SetDisabledButtonSprite(ConfirmButtonSprite);
        }
    }


    protected override void OnOpenEvent(bool isByRefresh)
    {
        base.OnOpenEvent(isByRefresh);

        // A first open keeps the sprite chosen in Create; only a refresh re-checks it.
        if (isByRefresh)
        {
            RefreshConfirmButtonSprite();
        }
    }

    
    /// <summary>
    /// With a null okHandler, confirming is a plain close.
    /// </summary>
    public void ConditionCheckSuccessHandler()
    {
        Hide();

        if (okHandler != null)
        {
            okHandler();
        }
    }

    public void OnClicked_Cancel()
    {
        Hide();

        if (cancelHandler != null)
        {
            cancelHandler();
        }
    }
}
