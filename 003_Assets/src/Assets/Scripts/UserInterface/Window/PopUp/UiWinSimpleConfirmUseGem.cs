/*
 * Confirmation popup for spending gems. Create pushes the window and chooses between the standard
 * template-plus-message layout and a single custom message label. It stores the two handlers,
 * gives the cost to the GemCost widget and styles the confirm button by whether that cost can
 * pass. The style is checked again when the window reopens through a refresh. Confirming goes
 * through ConditionCheckSuccessHandler and cancelling through OnClicked_Cancel; both hide the
 * window before calling the stored handler.
 */
using UnityEngine;

public class UiWinSimpleConfirmUseGem : UiWindow
{
    public UILabel TitleLabel;
    public UILabel UseMessageTemplateLabel;
    public UILabel MessageLabel;
    public UILabel MessageLabelCustom;
    public CheckCost GemCost;

    public UILabel ConfirmButtonLabel;
    public UISprite ConfirmButtonSprite;
    public UILabel CancelButtonLabel;

    public delegate void CallbackDelegate();

    private CallbackDelegate okHandler;
    private CallbackDelegate cancelHandler;

    /// <summary>
    /// Short form; always uses the template layout (useCustom false) with an optional cancel
    /// handler.
    /// </summary>
    public static UiWinSimpleConfirmUseGem Create(int cost, string message, CallbackDelegate okHandler, CallbackDelegate cancelHandler = null)
    {
        return Create(cost, message, okHandler, cancelHandler, false);
    }

    public static UiWinSimpleConfirmUseGem Create(int cost, string message, CallbackDelegate okHandler, CallbackDelegate cancelHandler, bool useCustom)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/PopUp/WinSimpleConfirmUseGem") as UiWinSimpleConfirmUseGem;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;

        // Custom mode hides the template and standard message labels and shows only
        // MessageLabelCustom; standard mode does the reverse, so one layout is visible whatever
        // state the prefab was saved in.
        if(useCustom)
        {
            window.UseMessageTemplateLabel.gameObject.SetActive(false);
            window.MessageLabel.gameObject.SetActive(false);
            window.MessageLabelCustom.gameObject.SetActive(true);
            window.MessageLabelCustom.text = message;
        }
        else
        {
            window.UseMessageTemplateLabel.gameObject.SetActive(true);
            window.MessageLabel.gameObject.SetActive(true);
            window.UseMessageTemplateLabel.text = ConstString.UI_UseGemMessageTemplate;
            window.MessageLabel.text = message;
            window.MessageLabelCustom.gameObject.SetActive(false);
        }

        window.okHandler = okHandler;
        window.cancelHandler = cancelHandler;
        window.ConfirmButtonLabel.text = ConstString.Confirm;
        window.CancelButtonLabel.text = ConstString.Cancel;

        // The amount is set before the refresh below, which asks GemCost whether it can pass.
        window.GemCost.SetAmount(cost);
        window.RefreshConfirmButtonSprite();

        window.Show();

        return window;
    }


    /// <summary>
    /// Only changes the confirm button's look: OK sprite when GemCost.CanPass() is true, disabled
    /// sprite otherwise; nothing here stops ConditionCheckSuccessHandler from being called.
    /// </summary>
    private void RefreshConfirmButtonSprite()
    {
        if (GemCost.CanPass())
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

        // On a first open the sprite was already set in Create; only a refresh-triggered open
        // re-evaluates it, so the button follows a changed CanPass result.
        if (isByRefresh)
        {
            RefreshConfirmButtonSprite();
        }
    }


    /// <summary>
    /// okHandler is optional; when null, confirming only hides the window.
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
