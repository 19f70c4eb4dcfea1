/*
 * Shows what a mercenary trade gave. Create pushes the window, resets its scale and position,
 * fills it from a MercenaryTradeResultInfo and shows it; confirm closes it.
 */
using Inn.Network.API.Definitions.PacketInfo;
using UnityEngine;

// What a mercenary trade gave: honor points, gems, gold, stamina and the items added to the inventory.
public class UiWinMercenaryTradeResult : UiWindow
{
    public UILabel TitleLabel;
    public UiWinMercenaryTradeRewardIconControl RewardIcons;
    public StandardIconDefaultHolders AdditionalRewardIcons;
    public UILabel ConfirmButtonLabel;

    public static UiWinMercenaryTradeResult Create(MercenaryTradeResultInfo rewardInfo)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_MercenaryTradeResult) as UiWinMercenaryTradeResult;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.Init(rewardInfo);
        window.Show();
        return window;
    }

    private void Init(MercenaryTradeResultInfo rewardInfo)
    {
        TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        ConfirmButtonLabel.text = ConstString.Confirm;

        // The gem, gold and stamina icons show only for amounts above zero; all four counts are
        // still passed on.
        RewardIcons.GemIcon.gameObject.SetActive(rewardInfo.Gem > 0);
        RewardIcons.GoldIcon.gameObject.SetActive(rewardInfo.Gold > 0);
        RewardIcons.StaminaIcon.gameObject.SetActive(rewardInfo.Stamina > 0);
        RewardIcons.ResetRewardCount(rewardInfo.HonorPoint, rewardInfo.Gem, rewardInfo.Gold, rewardInfo.Stamina);

        var icons = AdditionalRewardIcons.Icons;
        // Null rewards count as none.
        int count = rewardInfo.AdditionalRewards == null ? 0 : rewardInfo.AdditionalRewards.Count;
        // Each icon is visited: the first count show the unpacked rewards and the rest are hidden,
        // e.g. two rewards on four icons show icons 0 and 1; rewards beyond the icon count are not
        // shown.
        for (int i = 0; i < icons.Count; i++)
        {
            icons[i].gameObject.SetActive(i < count);
            if (i < count)
            {
                icons[i].UpdateFrom(ItemInstance.Unpack(rewardInfo.AdditionalRewards[i]), true);
            }
        }
    }

    public void OnClickedConfirm()
    {
        OnButtonClicked_Base_Close();
    }
}
