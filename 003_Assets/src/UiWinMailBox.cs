/*
 * Mail box window listing gift and item gacha mails, with a button that claims every gift mail at
 * once. Create pushes the window, asks the mail box to update, and binds DrawScrollList to
 * MailListUpdated before drawing the current list. Closing unbinds the handler and clears the
 * escape binding. Each draw rebuilds the item data from the raw mail list and passes it to the
 * list view.
 */
using Inn.Client.Network.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using System.Linq;
using System.Collections.Generic;
using Assets._02.Scripts.MailBox;
using UnityEngine;

public class UiWinMailBox : UiWindow
{
    public UILabel TitleLabel;
    public AdvenceListContent MailListContents;
    public UILabel ReceiveAllLabel;

    void Awake()
    {
        TitleLabel.text = ConstString.UI_MailBoxText;
        ReceiveAllLabel.text = ConstString.UI_ReceiveAll;

    }

    public static UiWinMailBox Create()
    {
        var retNew = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/MailBox/WinMailBox") as UiWinMailBox;

        GameInstance.Instance.PlayerData.MailBox.UpdateNow(null);

        retNew.OnMailListUpdated();

        retNew.Show();
        return retNew;
    }

    void OnMailListUpdated()
    {
        // Removing before adding keeps a single subscription when the window is opened again.
        GameInstance.Instance.PlayerData.MailBox.MailListUpdated -= DrawScrollList;
        GameInstance.Instance.PlayerData.MailBox.MailListUpdated += DrawScrollList;

        // Escape closes the window, and Refresh binds it again as well.
        ExternalInputController.Instance.SetEscapeKeyEvent(OnCloseButtonClicked);

        DrawScrollList();
    }

    public override void Refresh()
    {
        ExternalInputController.Instance.SetEscapeKeyEvent(OnCloseButtonClicked);
        base.Refresh();
    }

    void DrawScrollList()
    {
        var mailList = GameInstance.Instance.PlayerData.MailBox.MailList
            .Select(r => MailBoxItemTemplateProcessor.GenerateMailBoxItemData(r))
            .Where(r => r.MailBoxType == MailBoxType.GiftMailBox || r.MailBoxType == MailBoxType.ItemGachaMailBox).ToList();

        CheckAndRemoveNewMailID(mailList);

        // Unity's == treats a destroyed object as null, so an update that arrives after the window
        // is destroyed does not reach the list view.
        if (this != null && gameObject != null)
            MailListContents.SetData(mailList.Cast<object>().ToList());
    }

    /// <summary>
    /// Only asks the menu to refresh its new-mail icon.
    /// </summary>
    void CheckAndRemoveNewMailID(List<MailBoxItemData> mailList)
    {
        MenuPanel.Instance.InnMenuController.UpdateNewMailIcon();
    }

    public void OnCloseButtonClicked()
    {
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        GameInstance.Instance.PlayerData.MailBox.MailListUpdated -= DrawScrollList;
        Hide();
    }

    public void OnClickReceiveAllGiftItemMail()
    {
        // Only gift mails are claimed. Item gacha mails are listed but left out here.
        var mailList = GameInstance.Instance.PlayerData.MailBox.MailList.Select(r => MailBoxItemTemplateProcessor.GenerateMailBoxItemData(r))
            .Where(r => r.MailBoxType == MailBoxType.GiftMailBox).Select(r => r.SourceData).ToArray();

        var receivableIDList = mailList.Select(r => r.ID).ToArray();

        // An empty list shows a notice and sends no request.
        if (mailList.Length == 0)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_MailBox_NoMail);
            return;
        }

        GameInstance.Instance.PlayerData.MailBox.RunAction(receivableIDList, (MailActionResult[] result) =>
        {
            // An empty result also shows the no-mail notice. Otherwise the rewards are processed
            // against the claimed mails.
            if (result.Length == 0)
                UiWinSimpleNotification.CreateA1(ConstString.UI_MailBox_NoMail);
            else
                MailActionRewardProcessor.Process(mailList, result);
        });
    }
}
