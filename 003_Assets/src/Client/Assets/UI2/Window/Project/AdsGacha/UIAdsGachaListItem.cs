/*
 * Fills one reward choice in the ad reward popup. It stores the reward type, sets the icon, shows
 * the player's remaining ad count, and formats the caption with the highest GachaValue in that
 * type's gacha table.
 */
using UnityEngine;
using System.Linq;

public class UIAdsGachaListItem : MonoBehaviour
{
    public UISprite GachaIcon;

    public UILabel GachaText;

    public GameObject SelectedIcon;

    public AdsRewardType RewardType;

    public UILabel AdsRemainLabel;

    public void Init(AdvertiseSpec spec)
    {
        this.RewardType = spec.RewardType;
        this.GachaIcon.spriteName = spec.IconName;

        this.AdsRemainLabel.text = GameInstance.Instance.PlayerData.AccountData.RemainAdsCount.ToString();

        // Sorting descending and taking the first entry selects the largest GachaValue. For
        // example, a table of 100, 500 and 300 gives 500; an empty table makes First throw.
        var rewardValue = GameInstance
            .Instance
            .AdvertiseSpecManager
            .GetGachaTable(spec.RewardType)
            .GetItemList()
            .OrderByDescending(x => x.GachaValue)
            .First()
            .GachaValue;

        // The "#,##0" format adds group separators, so 12500 is shown as "12,500" in the localized
        // caption.
        this.GachaText.text = string.Format(GameInstance.Instance.AdvertiseLang.FindByName(spec.UiSubText), rewardValue.ToString("#,##0"));
    }
}
