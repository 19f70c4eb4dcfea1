/*
 * One row of the mail list, showing the reward icon, the message, the time left before expiry and
 * an action button that claims this mail. OnSetItemData binds a MailBoxItemData and calls Update
 * at once, so the row draws as soon as it is bound. Each Update call redraws the countdown from
 * the current time.
 */
using Assets._02.Scripts.MailBox;
using Inn.Client.Network.Definitions;
using UnityEngine;

public class UiWinMailBoxItem : BaseListItem
{
    public UILabel MessageText;
    public UILabel ExpireTimeText;
    public UILabel ActionText;
    public UISprite RewardIcon;

    MailBoxItemData ConnectedData;
    bool expireColorSaved;
    Color expireDefaultColor;

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        ConnectedData = obj as MailBoxItemData;

        if (ConnectedData == null)
        {
            DebugLath.LogError("Failed to convert to UiWinMailBoxItem.Data");
            return;
        }
        RewardIcon.spriteName = ConnectedData.RewardIconSpriteName;
        MessageText.text = ConnectedData.Message;
        Update();
    }

    public void OnButtonClicked_RunAction()
    {
        // Claiming a friendship reward is blocked only when the points equal 1000 exactly. In that
        // case a full notice is shown.
        if (ConnectedData.RewardIconSpriteName == "friendshipicon"
            && GameInstance.Instance.PlayerData.AccountData.FriendSyncronizer.FriendSystemData.FriendShipPoint == 1000)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_Friendshippoint_Full);
            return;
        }

        // Claims this one mail by ID and processes the result against its source data.
        GameInstance.Instance.PlayerData.MailBox.RunAction(new long[] { ConnectedData.ID }, (MailActionResult[] result) =>
        {
            MailActionRewardProcessor.Process(new Inn.Network.API.Definitions.PacketInfo.MailInfoViewOnly[] { ConnectedData.SourceData }, result);
        });
    }

    void Update()
    {
        // The label's default color is saved once, before red can be applied, so it can be
        // restored later.
        if (!expireColorSaved)
        {
            expireDefaultColor = ExpireTimeText.color;
            expireColorSaved = true;
        }
        var leftTime = ConnectedData.ExpireTime.Subtract(TimeManager.Now());
        // Example: 1 day and 5 hours gives TotalDays 1.2, shown as "1" in the day format. 3h 4m 5s
        // shows "03:04:05".
        string day = System.Math.Floor(leftTime.TotalDays).ToString();
        string hour = leftTime.Hours.ToString("00");
        string minutes = leftTime.Minutes.ToString("00");
        string seconds = leftTime.Seconds.ToString("00");

        if (leftTime.TotalDays >= 1)
        {
            ExpireTimeText.text = ConstString.TimeFormat_DayOnly.Replace("dd", day);
        }
        else if (leftTime.Ticks > 0)
        {
            ExpireTimeText.text = "HH:mm:ss".Replace("HH", hour).Replace("mm", minutes).Replace("ss", seconds);
        }
        else
        {
            // Expired mail shows 00:00:00 in red and hides the action button's parent.
            ExpireTimeText.text = "HH:mm:ss".Replace("HH", "00").Replace("mm", "00").Replace("ss", "00");
            ExpireTimeText.color = Color.red;
            ActionText.transform.parent.gameObject.SetActive(false);
        }

        // With time left, the color and button are restored, which undoes the expired look when
        // the row is bound to another mail.
        if (leftTime.Ticks > 0)
        {
            ExpireTimeText.color = expireDefaultColor;
            ActionText.transform.parent.gameObject.SetActive(true);
        }

        ActionText.text = ConnectedData.ActionButtonText;
    }
}
