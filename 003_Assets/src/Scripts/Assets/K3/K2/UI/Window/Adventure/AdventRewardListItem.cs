/*
 * Fills one row of the advent reward list from the row data's reward spec: the stage label from
 * its reward ID, the points it needs, and up to two reward icons. An icon is hidden when its type
 * is None. Otherwise it is drawn by type from the value string, which is parsed as an amount or an
 * item index, or looked up as a hero name. Every icon is then set unclickable.
 */
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

// A row of the advent dungeon's reward list: the reward's stage, the points it needs and its (up to two) rewards.
public class AdventRewardListItem : BaseListItem
{
    public class Data
    {
        public AdventRewardSpec rewardSpec;
    }

    public UILabel StageLabel;
    public UILabel AchievePointLabel;
    public StandardIconDefaultHolder RewardIcon1;
    public StandardIconDefaultHolder RewardIcon2;

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        var data = obj as Data;
        // Rows with other data or no spec keep their labels and icons as they were.
        if (data == null || data.rewardSpec == null)
        {
            return;
        }

        AdventRewardSpec spec = data.rewardSpec;
        StageLabel.text = string.Format(ConstString.UI_AdventStageFormat, spec.RewardID);
        // A value of 1500 shows as 1,500.
        AchievePointLabel.text = spec.AchievePoint.ToString("#,##0");
        SetReward(RewardIcon1, spec.RewardType1, spec.Value1);
        SetReward(RewardIcon2, spec.RewardType2, spec.Value2);
    }

    // Money rewards carry their amount in the value, an item its unique index, a hero its unique name.
    private static void SetReward(StandardIconDefaultHolder holder, AdventRewardType type, string value)
    {
        holder.gameObject.SetActive(type != AdventRewardType.None);

        int amount;
        // A failed parse leaves amount at 0, as with a hero name; the hero case uses the raw
        // string instead.
        int.TryParse(value, out amount);

        switch (type)
        {
            case AdventRewardType.Gem:
                holder.Icon.OtherItemIconControl.UpdateFromGem(amount);
                break;
            case AdventRewardType.Gold:
                holder.Icon.OtherItemIconControl.UpdateFromGold(amount);
                break;
            case AdventRewardType.Mileage:
                holder.Icon.OtherItemIconControl.UpdateFromMileage(amount);
                break;
            case AdventRewardType.Item:
            {
                // The parsed number is the item's index; an unknown index leaves the icon as it
                // was.
                var itemSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(amount);
                if (itemSpec != null)
                {
                    holder.Icon.UpdateFrom(itemSpec, true);
                }
                break;
            }
            case AdventRewardType.Hero:
            {
                var heroSpec = GameInstance.Instance.HeroSpec.FindByName(value);
                if (heroSpec != null)
                {
                    holder.Icon.UpdateFrom(new HeroData(heroSpec, null), true);
                }
                break;
            }
        }

        // Applied to both holders, hidden or not.
        holder.Icon.SetClickHandlerType(StandardIconClickHandler.NoClick);
    }
}
