/*
 * Two-button confirmation popup. The static factories push the prefab onto the window stack, using
 * a title-scene variant before UI atlases finish loading. They fill its labels and store the OK
 * and cancel delegates on the instance. The button methods then clear the escape-key binding, hide
 * the window and call back. Callers can hook in through the Callback object's virtual
 * OnOK/OnCancel or through the OkHandler/CancelHandler delegates; when both are set, both run,
 * Callback first.
 */
using UnityEngine;

public class UiWinSimpleConfirm : UiWindow
{
    /// <summary>
    /// Optional; when non-null its OnOK or OnCancel runs on the matching click, before the delegate
    /// handler.
    /// </summary>
    public CallbackClass Callback;
    public UILabel TitleLabel;
    public UILabel MessageLabel;

    public CallbackDelegate OkHandler;
    public CallbackDelegate CancelHandler;

    public delegate void CallbackDelegate();

    public UILabel CancelButtonLabel;
    public UILabel ConfirmButtonLabel;

    /// <summary>
    /// Base with empty virtual methods, so a subclass overrides only the outcome it needs.
    /// </summary>
    public class CallbackClass
    {
        public virtual void OnOK()
        {
        }

        public virtual void OnCancel()
        {
        }
    }


    /// <summary> 메시지에 칼라 지정 </summary>
    public void SetMessageColor(Color color)
    {
        MessageLabel.color = color;
    }

    /// <summary>
    /// 다이아 부족 알림용
    /// </summary>
    public static UiWinSimpleConfirm CreateNotEnoughGemPopUp()
    {
        var basePrefabPath = "UI2/Window/PopUp/WinSimpleConfirm";
        if(!GameInstance.Instance.ResourceManager.AtlasLoader.UIAssetLoadDone)
        {
            basePrefabPath = "UI2/Window/PopUp/TitleScene/WinSimpleConfirmForTitle";
        }
        var window = MainUiConnector.Instance.WindowStack.PushWindow(basePrefabPath) as UiWinSimpleConfirm;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        window.MessageLabel.text = ConstString.UI_NotEnoughGemSoThenWouldYouWantToBuyGemMsg;
        // OK opens the gem charge page of the cash shop; no cancel handler is stored and no escape
        // action is set here, so cancelling only hides the popup.
        window.OkHandler = ShowBuyGemPage;
        window.ConfirmButtonLabel.text = ConstString.Confirm;
        window.CancelButtonLabel.text = ConstString.Cancel;
        window.Show();

        return window;
    }

    private static void ShowBuyGemPage()
    {
        UiWinCashShop.Create(ShopPageType.GemChargeShop);
    }


    /// <summary>
    /// Full B1 overload; the shorter overloads reach it with null handlers.
    /// </summary>
    public static UiWinSimpleConfirm CreateB1(string message, CallbackDelegate okHandler, CallbackDelegate cancelHandler)
    {
        var basePrefabPath = "UI2/Window/PopUp/WinSimpleConfirm";
        if (!GameInstance.Instance.ResourceManager.AtlasLoader.UIAssetLoadDone)
        {
            basePrefabPath = "UI2/Window/PopUp/TitleScene/WinSimpleConfirmForTitle";
        }
        var window = MainUiConnector.Instance.WindowStack.PushWindow(basePrefabPath) as UiWinSimpleConfirm;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        window.MessageLabel.text = message;
        window.OkHandler = okHandler;
        window.CancelHandler = cancelHandler;
        window.ConfirmButtonLabel.text = ConstString.Confirm;
        window.CancelButtonLabel.text = ConstString.Cancel;

        // Escape is bound to cancel only when a cancel handler exists; with okHandler alone, this
        // popup sets no escape action.
        if (null != cancelHandler)
        {
            ExternalInputController.Instance.SetEscapeKeyEvent(window.OnClicked_Cancel);
        }
        
        window.Show();

        return window;
    }


    public static UiWinSimpleConfirm CreateB1(string message, CallbackDelegate okHandler)
    {
        return CreateB1(message, okHandler, null);
    }


    public static UiWinSimpleConfirm CreateB1(string message)
    {
        return CreateB1(message, null, null);
    }


    public void OnClicked_OK()
    {
        // Reset runs on both buttons whether or not an escape action was set at creation.
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        Hide();

        // The window is already hidden before either callback runs, so a handler that opens
        // another popup does so with this one hidden.
        if (null != Callback)
        {
            Callback.OnOK();
        }

        if (null != OkHandler)
        {
            OkHandler();
        }
    }

    public void OnClicked_Cancel()
    {
        // Same order as OK: reset escape, hide, Callback.OnCancel, then CancelHandler.
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        Hide();

        if (null != Callback)
        {
            Callback.OnCancel();
        }

        if (null != CancelHandler)
        {
            CancelHandler();
        }
    }
}
