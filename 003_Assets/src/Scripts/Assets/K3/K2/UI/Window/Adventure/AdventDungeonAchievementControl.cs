/*
 * Shows progress toward the next advent reward tier: the next stage, the points still needed, a
 * bar for progress within the current tier, and an icon for the next reward. The tiers come from
 * the reward spec manager's current and next specs, and the points come from the account's
 * AdventPoint. With no next spec, the icon is hidden, the bar is filled and both labels are
 * cleared.
 */
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class AdventDungeonAchievementControl : MonoBehaviour
{
    public UIProgressBar ProgressBar;
    public UILabel StageLabel;
    public UILabel RemainPointLabel;
    public StandardIconDefaultHolder NextRewardIcon;

    public void Init()
    {
        var beforeSpec = GameInstance.Instance.AdventRewardSpecManager.CurrRewardSpec;
        var nextSpec = GameInstance.Instance.AdventRewardSpecManager.NextRewardSpec;

        var nowPoint = GameInstance.Instance.PlayerData.AccountData.AdventPoint;

        if (nextSpec != null)
        {
            StageLabel.text = string.Format(ConstString.UI_AdventStageFormat, nextSpec.RewardID);
            // Points still needed, e.g. next tier at 300 with 160 held gives 140.
            RemainPointLabel.text = string.Format(ConstString.UI_AdventRemainPointFormat, (nextSpec.AchievePoint - nowPoint));
            // The numerator is cast to float so the division is not integer division. For example,
            // the current tier at 100, the next at 300 and 160 held give (160-100)/(300-100) =
            // 0.3. This branch reads beforeSpec.AchievePoint, so it expects a current spec
            // whenever there is a next one.
            ProgressBar.value = (float)(nowPoint - beforeSpec.AchievePoint) / (nextSpec.AchievePoint - beforeSpec.AchievePoint);

            // The count is hidden, so the icon only shows what kind of reward comes next.
            NextRewardIcon.Icon.SetItemCountLocationType(ItemCountShowLocationType.Hide);

            // Only the first reward slot (RewardType1/Value1) is displayed. Types not listed here
            // leave the icon as it was.
            switch (nextSpec.RewardType1)
            {
                case AdventRewardType.Gem:
                    NextRewardIcon.Icon.OtherItemIconControl.UpdateFromGem(0);
                    break;
                case AdventRewardType.Gold:
                    NextRewardIcon.Icon.OtherItemIconControl.UpdateFromGold(0);
                    break;
                case AdventRewardType.Mileage:
                    NextRewardIcon.Icon.OtherItemIconControl.UpdateFromMileage(0);
                    break;
                case AdventRewardType.GenItem:
                {
                    var genItemSpec = GameInstance.Instance.ItemGenSpec
                    .FindBaseSpec(System.Convert.ToInt32(nextSpec.Value1));
                    NextRewardIcon.Icon.UpdateFrom(genItemSpec, true);
                    NextRewardIcon.Icon.SetClickHandlerType(StandardIconClickHandler.NoClick);
                    break;
                }
                case AdventRewardType.Hero:
                {
                    var heroSpec = GameInstance.Instance.HeroSpec.FindByName(nextSpec.Value1);
                    // The HeroData is built from the spec alone, with null as its second argument,
                    // just to draw the icon.
                    var heroData = new HeroData(heroSpec, null);
                    NextRewardIcon.Icon.UpdateFrom(heroData, true);
                    NextRewardIcon.Icon.SetClickHandlerType(StandardIconClickHandler.NoClick);
                    break;
                }
            }
        }
        else
        {
            NextRewardIcon.gameObject.SetActive(false);
            ProgressBar.value = 1.0f;
            StageLabel.text = string.Empty;
            RemainPointLabel.text = string.Empty;
        }
    }
}
