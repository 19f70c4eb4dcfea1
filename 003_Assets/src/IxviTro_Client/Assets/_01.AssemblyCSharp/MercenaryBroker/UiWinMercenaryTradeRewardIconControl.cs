/*
 * Shows the rewards of a mercenary trade. Init hides each gem, gold or stamina icon the spec gives
 * none of and zeroes every count. ResetRewardCount then writes the honor points and the three
 * amounts.
 */
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

// The rewards of a mercenary trade: honor points, and the gems, gold and stamina the trade gives.
public class UiWinMercenaryTradeRewardIconControl : MonoBehaviour
{
    public UILabel HonorPointLabel;
    public StandardIconDefaultHolder GemIcon;
    public StandardIconDefaultHolder GoldIcon;
    public StandardIconDefaultHolder StaminaIcon;

    public void Init(MercenaryBrokerSpec spec)
    {
        GemIcon.gameObject.SetActive(spec.Gem > 0);
        GoldIcon.gameObject.SetActive(spec.Gold > 0);
        StaminaIcon.gameObject.SetActive(spec.Stamina > 0);

        ResetRewardCount(0);
    }

    public void ResetRewardCount(int honorPoint, int gem = 0, int gold = 0, int stamina = 0)
    {
        // The format adds thousands separators, so 12345 shows as 12,345, and the last digit is a
        // fixed 0, so zero shows as 0.
        HonorPointLabel.text = honorPoint.ToString("#,##0");
        GemIcon.Icon.OtherItemIconControl.UpdateFromGem(gem);
        GoldIcon.Icon.OtherItemIconControl.UpdateFromGold(gold);
        StaminaIcon.Icon.OtherItemIconControl.UpdateFromStamina(stamina);
    }
}
