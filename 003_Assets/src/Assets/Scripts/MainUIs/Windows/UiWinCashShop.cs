/*
 * Main cash-shop window with four tabbed pages, keeping its single open instance in a static
 * property. Create returns null while the shop content is locked. Otherwise it reuses the open
 * window after removing any windows stacked above it, or it pushes a new one and runs Init before
 * selecting the requested page. Tab clicks and MoveTargetShopPage both end in OnTabSelected, which
 * rebuilds the chosen page's list. The close button clears the static reference, so the next
 * Create builds a fresh window.
 */
using UnityEngine;

/// <summary>
/// These values double as tab indexes, so their order must match the label order set in Init: 0
/// gacha, 1 gem, 2 gold, 3 package.
/// </summary>
public enum ShopPageType
{
    GachaShop,
    GemChargeShop,
    GoldChargeShop,
    PackageShop
}

public class UiWinCashShop : UiWindow
{
    #region UI Components
    public UILabel Title;
    public LayerTabController TabController;
    public UiWinCashShopGachaShopPage GachaTab;
    public UiWinCashShopGemChargeShopPage GemTab;
    public UiWinCashShopGoldChargeShopPage GoldTab;
    public UiWinCashShopPackageShopPage PackageTab;
    #endregion

    /// <summary>
    /// Set when Create pushes a window and cleared only by the close button handler. While it is
    /// set, Create reuses this window instead of pushing a second one.
    /// </summary>
    public static UiWinCashShop OpenedCashshopWindow
    {
        get;
        set;
    }

    public static UiWinCashShop Create(ShopPageType selectedPage = ShopPageType.GachaShop)
    {
        if (ContentUnlockConditionChecker.IsContentLocked(MainQuestLockContentType.CashShop, true))
        {
            return null;
        }
        if (OpenedCashshopWindow != null)
        {
            MainUiConnector.Instance.WindowStack.RemoveUpperWindowsFromStack(OpenedCashshopWindow);
            OpenedCashshopWindow.MoveTargetShopPage(selectedPage);
            return OpenedCashshopWindow;
        }

        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/CashShop/WinCashShop") as UiWinCashShop;
        window.Init();
        window.MoveTargetShopPage(selectedPage);
        window.Show();
        OpenedCashshopWindow = window;
        return window;
    }

    private void Init()
    {
        TabController.Initialize(4, 0);
        TabController.SetTabNameLabel(0, ConstString.UI_CashShop_GachaShop);
        TabController.SetTabNameLabel(1, ConstString.UI_CashShop_GemChargeShop);
        TabController.SetTabNameLabel(2, ConstString.UI_CashShop_GoldChargeShop);
        TabController.SetTabNameLabel(3, ConstString.UI_CashShop_PackageShop);
        TabController.SetTabButtonClickHandler(TabController_OnTabButtonClicked);
        TabController.SetCloseButtonClickHandler(TabController_OnCloseButtonClicked);

        Title.text = ConstString.UI_CashShop_InfoLayerTitle;
    }

    private void TabController_OnTabButtonClicked(LayerTab layerTab)
    {
        // The tab index is cast straight to the enum; for example, index 2 becomes GoldChargeShop.
        var selectedTab = (ShopPageType)layerTab.TabIndex;
        OnTabSelected(selectedTab);
    }

    private void OnTabSelected(ShopPageType selectedTab)
    {
        // PackageShop has no case, so selecting it does not rebuild that page; its list is built
        // only in its own Awake.
        switch (selectedTab)
        {
            case ShopPageType.GachaShop:
                GachaTab.Refresh();
                break;
            case ShopPageType.GemChargeShop:
                GemTab.Refresh();
                break;
            case ShopPageType.GoldChargeShop:
                GoldTab.Refresh();
                break;
        }
    }

    private void TabController_OnCloseButtonClicked()
    {
        if (OpenedCashshopWindow != null)
        {
            OpenedCashshopWindow = null;
        }
        MainUiConnector.Instance.WindowStack.CloseTopWindow();
    }

    public void MoveTargetShopPage(ShopPageType targetPage)
    {
        TabController.SetSelected((int)targetPage);
        OnTabSelected(targetPage);
    }

    public void OnMoreInfoButtonClicked()
    {
        UiWinMoreInfo.Create(Title.text, "Shop_Cash");
    }
}
