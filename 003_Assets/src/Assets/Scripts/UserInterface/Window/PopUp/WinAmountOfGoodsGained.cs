/*
 * The overloads for each currency all lead to Create with a CostType, message, amount and optional
 * OK handler. The Gem and Gold overloads that take no message use the sell-result text. Create
 * pushes the prefab, picks the icon through GoodsSpriteName, formats the amount, binds the back
 * key to OnClicked_OK and shows the window. OnClicked_OK releases the back key, hides the window,
 * then calls the handler.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

// Tells how much of a money (gem, gold, stamina, mileage) was just gained.
public class WinAmountOfGoodsGained : UiWindow
{
    public UILabel TitleLabel;
    public UILabel MessageLabel;
    public UISprite GoodsIcon;
    public UILabel AmountLabel;
    public UILabel ConfirmButtonLabel;

    /// <summary>
    /// A callback with no arguments and no result.
    /// </summary>
    public delegate void CallbackDelegate();

    private CallbackDelegate okHandler;

    public static WinAmountOfGoodsGained CreateGem(int amount)
    {
        // Without a message, the sell-result text is used; CreateGold does the same.
        return CreateGem(ConstString.UI_SellItem_Result, amount);
    }

    public static WinAmountOfGoodsGained CreateGem(string message, int amount)
    {
        return CreateGem(message, amount, null);
    }

    public static WinAmountOfGoodsGained CreateGem(string message, int amount, CallbackDelegate okHandler)
    {
        return Create(CostType.Gem, message, amount, okHandler);
    }

    public static WinAmountOfGoodsGained CreateGold(int amount)
    {
        return CreateGold(ConstString.UI_SellItem_Result, amount);
    }

    public static WinAmountOfGoodsGained CreateGold(string message, int amount)
    {
        return CreateGold(message, amount, null);
    }

    public static WinAmountOfGoodsGained CreateGold(string message, int amount, CallbackDelegate okHandler)
    {
        return Create(CostType.Gold, message, amount, okHandler);
    }

    public static WinAmountOfGoodsGained CreateStamina(string message, int amount)
    {
        return CreateStamina(message, amount, null);
    }

    public static WinAmountOfGoodsGained CreateStamina(string message, int amount, CallbackDelegate okHandler)
    {
        return Create(CostType.Stamina, message, amount, okHandler);
    }

    public static WinAmountOfGoodsGained CreateMileage(string message, int amount)
    {
        // Mileage has no overload that takes a handler, so its OK does nothing after closing.
        return Create(CostType.Mileage, message, amount, null);
    }

    private static WinAmountOfGoodsGained Create(CostType goods, string message, int amount, CallbackDelegate okHandler)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_PopUpAmountOfGoodsGained) as WinAmountOfGoodsGained;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

        window.TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        window.MessageLabel.text = message;
        window.GoodsIcon.spriteName = GoodsSpriteName(goods);
        window.AmountLabel.text = amount.ToString("#,##0");
        window.ConfirmButtonLabel.text = ConstString.Confirm;
        window.okHandler = okHandler;

        // The back key acts as OK, so the handler runs either way.
        ExternalInputController.Instance.SetEscapeKeyEvent(window.OnClicked_OK);
        window.Show();

        return window;
    }

    /// <summary>
    /// Any CostType not listed here, Gold included, gets the coin icon.
    /// </summary>
    private static string GoodsSpriteName(CostType goods)
    {
        switch (goods)
        {
            case CostType.Gem:
                return ClientConstants.UI_SpriteName_GemIcon;
            case CostType.Stamina:
                return ClientConstants.UI_SpriteName_Stamina;
            case CostType.Mileage:
                return ClientConstants.UI_SpriteName_MileageIcon;
            default:
                return ClientConstants.UI_SpriteName_CoinIcon;
        }
    }

    public void OnClicked_OK()
    {
        // The key is released before the handler runs, so a window the handler opens can set its
        // own back-key handler.
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        Hide();

        if (okHandler != null)
        {
            okHandler();
        }
    }
}
