/*
 * Pushes the gacha result window onto the window stack. The new heroes go either into the single
 * icon or across the multiple icons, and unused icons are hidden by alpha. Create stores the
 * product spec, which "again" hands to the purchase confirmation after closing the window.
 */
using UnityEngine;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

// The heroes a hero gacha of the cash shop just gave; "again" buys the same product once more.
public class UiWinPopUpCashShopHeroGachaResult : UiWindow
{
    public UISprite OnceResultIcon;
    public UISprite[] MultipleResultIcon;

    public UILabel ConfirmButtonText;
    public UILabel AgainButtonText;
    public UILabel TitleLabel;

    private CashShopSpec productSpec = null;

    public static UiWinPopUpCashShopHeroGachaResult Create(HeroData[] newHeroData, CashShopSpec productSpec)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_CashShopHeroGachaResult) as UiWinPopUpCashShopHeroGachaResult;
        window.productSpec = productSpec;
        window.Init(newHeroData);
        window.Show();
        return window;
    }

    private void Init(HeroData[] newHeroData)
    {
        // One hero or none uses the single-hero title and layout. An empty array leaves the single
        // icon visible but empty.
        TitleLabel.text = newHeroData.Length <= 1 ? ConstString.UI_Gacha_NewHero : ConstString.UI_Gacha_NewHeroes;
        ConfirmButtonText.text = ConstString.Confirm;
        AgainButtonText.text = ConstString.UI_Gacha_OneMoreHireTextModified;

        if (newHeroData.Length <= 1)
        {
            OnceResultIcon.alpha = 1f;
            for (int i = 0; i < MultipleResultIcon.Length; i++)
            {
                MultipleResultIcon[i].alpha = 0f;
            }
            if (newHeroData.Length == 1)
            {
                ShowHero(OnceResultIcon.gameObject, newHeroData[0]);
            }
            return;
        }

        OnceResultIcon.alpha = 0f;
        for (int i = 0; i < MultipleResultIcon.Length; i++)
        {
            // Icons past the hero count are hidden, and heroes past the icon count are not shown.
            MultipleResultIcon[i].alpha = i < newHeroData.Length ? 1f : 0f;
            if (i < newHeroData.Length)
            {
                ShowHero(MultipleResultIcon[i].gameObject, newHeroData[i]);
            }
        }
    }

    void ShowHero(GameObject parent, HeroData hero)
    {
        var iconHandler = StandardIconHandler.CreateIconObjectUnder(parent);
        iconHandler.SetIconType(HandlerType.Hero);
        iconHandler.UpdateFrom(hero, false);

        // Grade 5 gets one effect, grades from 6 up to but not including COUNT get another, and
        // lower grades get none.
        if (hero.HeroSpec.Grade == HeroGrade.Grade5)
            EffectProcedure.CreateHeroGachaGrade5Effect(parent.transform.position, parent);
        else if (hero.HeroSpec.Grade >= HeroGrade.Grade6 && hero.HeroSpec.Grade < HeroGrade.COUNT)
            EffectProcedure.CreateHeroGachaGrade6Effect(parent.transform.position, parent);
    }

    public void OnClickAgain()
    {
        // The result window closes before the same product's purchase confirmation starts.
        OnButtonClicked_Base_Close();
        UICashShopItem.ConfirmBuying(productSpec);
    }

    public void OnConfirmButtonClicked()
    {
        OnButtonClicked_Base_Close();
    }
}
