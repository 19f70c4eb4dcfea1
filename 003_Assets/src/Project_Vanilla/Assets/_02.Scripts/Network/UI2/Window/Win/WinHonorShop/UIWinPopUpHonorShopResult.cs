/*
 * A popup that confirms an honor shop purchase. There is one Create and Init pair for a hero and
 * one for a rune. Each pair pushes the same prefab, fills the icon and labels, and then shows the
 * window.
 */
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec.GachaSpec;
using UnityEngine;
using Vanilla.Core.Network.Response;

public class UIWinPopUpHonorShopResult : UiWindow
{
    public StandardIconDefaultHolder IconHolder;
    public UILabel ConfirmButtonText;
    public UILabel DecoLabel;
    public GameObject ConfirmButton;

    public static UIWinPopUpHonorShopResult Create(HeroData newHero)
    {
        UIWinPopUpHonorShopResult window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/HonorShop/WinPopUpHonorShopResult") as UIWinPopUpHonorShopResult;
        window.Init(newHero);
        window.Show();

        return window;
    }

    void Init(HeroData newHero)
    {
        IconHolder.Icon.UpdateFrom(newHero, false);
        ConfirmButtonText.text = ConstString.Confirm;
        DecoLabel.text = ConstString.UI_Gacha_NewHero;
    }

    /// <summary>
    /// Uses the same prefab as the hero overload. Only the icon source and the decoration text
    /// differ.
    /// </summary>
    public static UIWinPopUpHonorShopResult Create(ItemInstance newRune)
    {
        UIWinPopUpHonorShopResult window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/HonorShop/WinPopUpHonorShopResult") as UIWinPopUpHonorShopResult;
        window.Init(newRune);
        window.Show();

        return window;
    }

    void Init(ItemInstance newRune)
    {
        IconHolder.Icon.UpdateFrom(newRune, false);
        ConfirmButtonText.text = ConstString.Confirm;
        DecoLabel.text = ConstString.UI_Gacha_NewRune;
    }
}
