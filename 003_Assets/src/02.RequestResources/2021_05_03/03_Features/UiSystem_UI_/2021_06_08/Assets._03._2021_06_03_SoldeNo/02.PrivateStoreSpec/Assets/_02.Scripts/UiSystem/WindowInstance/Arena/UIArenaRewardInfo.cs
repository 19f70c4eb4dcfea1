using UnityEngine;

// The arena reward of a rank: the rank (from 0 for the first) and the gems it gives.
public class UIArenaRewardInfo : MonoBehaviour
{
    public UILabel RankLabel;
    public UILabel GemLabel;
    public GameObject NextRewardMark;

    // A negative rank is no rank yet.
    public void InitWithGem(long rank, int gem, bool isNextReward = false)
    {
        RankLabel.text = rank < 0 ? "-" : string.Format(ConstString.UI_Pvp_RankFormat, rank + 1);
        GemLabel.text = gem.ToString("#,##0");
        NextRewardMark.SetActive(isNextReward);
    }
}
