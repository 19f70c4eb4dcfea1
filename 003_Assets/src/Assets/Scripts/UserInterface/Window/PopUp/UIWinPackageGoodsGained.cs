/*
 * Three public builders share Create and differ in prefab, currency sprite and the goods they fill
 * in. The monthly builder fills the hero icon and at most one item. The transcend and catalyst
 * builders fill the item list they are given. Create pushes the prefab, sets the title, currency
 * icon and amount, and shows the window. The builder then fills the icons. ShowItems maps items
 * onto the fixed icon slots. This window sets no back-key handler.
 */
using System.Collections.Generic;
using UnityEngine;

// What a package product just bought gave: its money, and the hero and items it came with.
public class UIWinPackageGoodsGained : UiWindow
{
    public UILabel TitleLabel;
    public UISprite GoodsIcon;
    public UILabel AmountLabel;
    /// <summary>
    /// Only the monthly package fills this.
    /// </summary>
    public StandardIconDefaultHolder HeroIcon;
    public StandardIconDefaultHolders ItemIcons;
    public UILabel ConfirmButtonLabel;

    // The monthly package: gems, a hero and an equipment.
    public static UIWinPackageGoodsGained CreateMonthlyPackage(int gem, HeroData hero, ItemInstance item)
    {
        // The monthly package's amount is shown with the gem sprite.
        var window = Create(UiWindowStack.WinPrefabPath_PopUpWinMonthlyPackageGoodsGained, ClientConstants.UI_SpriteName_GemIcon, gem);

        if (hero != null)
        {
            window.HeroIcon.Icon.UpdateFrom(hero, true);
        }
        else
        {
            // Without a hero, the slot shows the empty hero background instead of the prefab's
            // contents.
            window.HeroIcon.Icon.ClearAndShowBaseBackgroundImage(HandlerType.Hero);
        }

        // The single item goes into a list, which stays empty when the item is null, so every slot
        // hides.
        var items = new List<ItemInstance>();
        if (item != null)
        {
            items.Add(item);
        }
        window.ShowItems(items);

        return window;
    }

    // The transcend package: gold and equipments.
    public static UIWinPackageGoodsGained CreateTranscendPackage(int gold, List<ItemInstance> items)
    {
        // The amount is shown with the coin sprite; the catalyst package does the same.
        var window = Create(UiWindowStack.WinPrefabPath_PopUpWinTranscendPackageGoodsGained, ClientConstants.UI_SpriteName_CoinIcon, gold);
        window.ShowItems(items);
        return window;
    }

    // The catalyst package: gold and catalysts.
    public static UIWinPackageGoodsGained CreateCatalystPackage(int gold, List<ItemInstance> items)
    {
        var window = Create(UiWindowStack.WinPrefabPath_PopUpWinCatalystPackageGoodsGained, ClientConstants.UI_SpriteName_CoinIcon, gold);
        window.ShowItems(items);
        return window;
    }

    /// <summary>
    /// The window is already shown when this returns, so builders fill the icons after Show.
    /// </summary>
    private static UIWinPackageGoodsGained Create(string prefabPath, string goodsSpriteName, int amount)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(prefabPath) as UIWinPackageGoodsGained;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

        window.TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        window.GoodsIcon.spriteName = goodsSpriteName;
        window.AmountLabel.text = amount.ToString("#,##0");
        window.ConfirmButtonLabel.text = ConstString.Confirm;
        window.Show();

        return window;
    }

    /// <summary>
    /// Slot i shows item i, and extra slots hide. With 4 slots and 2 items, slots 0 and 1 are
    /// filled and slots 2 and 3 hide. Items beyond the slot count are not shown, and items must not
    /// be null.
    /// </summary>
    private void ShowItems(List<ItemInstance> items)
    {
        List<StandardIconHandler> icons = ItemIcons.Icons;
        for (int i = 0; i < icons.Count; i++)
        {
            if (i < items.Count)
            {
                icons[i].gameObject.SetActive(true);
                icons[i].UpdateFrom(items[i], true);
            }
            else
            {
                icons[i].gameObject.SetActive(false);
            }
        }
    }

    public void OnClickedConfirm()
    {
        // Closes through the base window.
        OnButtonClicked_Base_Close();
    }
}
