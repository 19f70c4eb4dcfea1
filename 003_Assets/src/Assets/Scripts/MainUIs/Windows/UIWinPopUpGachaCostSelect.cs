/*
 * Modal popup that lets the player choose between two cash-shop specs for one gacha, one priced in
 * gems and one in gold, and hands the chosen spec back to the caller. Create pushes the window,
 * stores both specs, then runs Init, which fills the labels, shows each price and preselects gems.
 * The two selection clicks only move the highlight icon and change purchaseType. OK or Cancel asks
 * for the window to close, then passes the spec matching purchaseType to its handler.
 */
using UnityEngine;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public class UIWinPopUpGachaCostSelect : UiWindow
{
    public UILabel TitleLabel;

    public UILabel MessageLabel;

    public UILabel CancelButtonLabel;

    public UILabel ConfirmButtonLabel;

    public UISelectBoxListItem UseGemItem;

    public UISelectBoxListItem UseGoldItem;

    /// <summary>
    /// Decides which spec OK and Cancel report. Init resets it to Gem through OnClicked_UseGem, and
    /// only the two selection clicks change it afterwards.
    /// </summary>
    private CostType purchaseType = CostType.Gem;

    public CallbackDelegate OkHandler = null;
    public CallbackDelegate CancelHandler = null;
    /// <summary>
    /// Both handlers receive the spec of the cost selected at click time, so Cancel also reports
    /// the current choice.
    /// </summary>
    public delegate void CallbackDelegate(CashShopSpec spec);

    private CashShopSpec gemSpec = null;
    private CashShopSpec goldSpec = null;

    public static UIWinPopUpGachaCostSelect Create(CashShopSpec gemSpec, CashShopSpec goldSpec, CallbackDelegate okHandler = null, CallbackDelegate cancelHandler = null)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/CashShop/WinPopUpGachaCostSelect") as UIWinPopUpGachaCostSelect;
        // Both specs must be set before Init, because Init reads gemSpec.ProductType and both
        // prices.
        window.gemSpec = gemSpec;
        window.goldSpec = goldSpec;
        window.Init(okHandler, cancelHandler);
        window.Show();
        return window;
    }

    private void Init(CallbackDelegate okHandler, CallbackDelegate cancelHandler)
    {
        OkHandler = okHandler;
        CancelHandler = cancelHandler;
        ConfirmButtonLabel.text = ConstString.Confirm;
        CancelButtonLabel.text = ConstString.Cancel;
        TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;

        // The message depends on the gem spec alone: Honor or Legendary products get the hero
        // message, and every other product type gets the equipment message.
        if (gemSpec.ProductType == CashShopProductType.Honor || gemSpec.ProductType == CashShopProductType.Legendary)
        {
            MessageLabel.text = ConstString.UI_Cashshop_CostSelectHeroMsg;
        }
        else
        {
            MessageLabel.text = ConstString.UI_Cashshop_CostSelectEquipMsg;
        }

        UseGemItem.Init(CostType.Gem, gemSpec.Price);
        UseGoldItem.Init(CostType.Gold, goldSpec.Price);

        OnClicked_UseGem();
    }
    public void OnClicked_OK()
    {
        // Close is requested before the handler runs. Any purchaseType other than Gem or Gold
        // calls no handler.
        OnButtonClicked_Base_Close();
        if (OkHandler != null)
        {
            switch (purchaseType)
            {
                case CostType.Gem:
                    OkHandler(gemSpec);
                    break;
                case CostType.Gold:
                    OkHandler(goldSpec);
                    break;
            }
        }
    }

    public void OnClicked_Cancel()
    {
        OnButtonClicked_Base_Close();
        if (CancelHandler != null)
        {
            switch (purchaseType)
            {
                case CostType.Gem:
                    CancelHandler(gemSpec);
                    break;
                case CostType.Gold:
                    CancelHandler(goldSpec);
                    break;
            }
        }
    }

    public void OnClicked_UseGem()
    {
        UseGemItem.SelectedIcon.SetActive(true);
        UseGoldItem.SelectedIcon.SetActive(false);
        purchaseType = CostType.Gem;
    }

    public void OnClicked_UseGold()
    {
        UseGemItem.SelectedIcon.SetActive(false);
        UseGoldItem.SelectedIcon.SetActive(true);
        purchaseType = CostType.Gold;
    }
}
