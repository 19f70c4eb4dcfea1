/*
 * Popup telling the player that an item or a hero came from mail. Each Create overload pushes the
 * same window prefab onto the window stack, fills the titles, the confirm label and the icon
 * through the matching Init, shows the window and resets the escape key binding.
 */
using UnityEngine;

public class UIWinPopUpGetHeroItemMailBox : UiWindow
{
    public UILabel MainTitleLabel;
    public UILabel SubTitleLabel;
    public StandardIconDefaultHolder IconHolder;
    public UILabel ConfirmButtonLabel;

    public static UIWinPopUpGetHeroItemMailBox Create(ItemInstance item)
    {
        // The as cast gives null if the pushed window lacks this component, and the following Init
        // call would then throw.
        var retNew = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/MailBox/WinPopUpGetHeroItemMailBox") as UIWinPopUpGetHeroItemMailBox;
        retNew.Init(item);
        retNew.Show();
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        return retNew;
    }

    public static UIWinPopUpGetHeroItemMailBox Create(HeroData hero)
    {
        var retNew = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/MailBox/WinPopUpGetHeroItemMailBox") as UIWinPopUpGetHeroItemMailBox;
        retNew.Init(hero);
        retNew.Show();
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        return retNew;
    }

    void Init(ItemInstance item)
    {
        MainTitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        SubTitleLabel.text = ConstString.UI_GetItemFromMail;
        ConfirmButtonLabel.text = ConstString.Confirm;
        // The icon is drawn from the item itself. The hero overload below uses the same icon for a
        // HeroData.
        IconHolder.Icon.UpdateFrom(item, false);
    }

    void Init(HeroData hero)
    {
        MainTitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        // Only the subtitle differs from the item version: a hero gets its own mail text.
        SubTitleLabel.text = ConstString.UI_GetHeroFromMail;
        ConfirmButtonLabel.text = ConstString.Confirm;
        IconHolder.Icon.UpdateFrom(hero, false);
    }
}
