/*
 * Shows how far the player is through the current advent group's quests as a bar and a percentage,
 * along with the first-finish gem reward of the group's last quest.
 */
using System;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class AdventQuestAchievementControl : MonoBehaviour
{
    public UIProgressBar ProgressBar;
    public UILabel ProgressTitleLabel;
    public UILabel ProgressPercentLabel;
    public UILabel RewardValueLabel;
    public void Init()
    {
        ProgressTitleLabel.text = ConstString.UI_ScenarioDungeonAchieve;
        // The cleared-quest count is divided by the group's last quest ID. For example, 12 cleared
        // with a last ID of 40 gives 0.3, which is shown as "30%".
        ProgressBar.value = (float)GameInstance.Instance.PlayerData.AdventQuestDataManager.ClearedQuestList.Count / (float)GameInstance.Instance.AdventQuestSpecManager.LastQuestID(GameInstance.Instance.AdventSpecManager.AdventGroupID);
        ProgressPercentLabel.text = string.Format("{0}%", Convert.ToInt32(ProgressBar.value * 100));

        var groupID = GameInstance.Instance.AdventSpecManager.AdventGroupID;
        var lastQuestID = GameInstance.Instance.AdventQuestSpecManager.LastQuestID(groupID);

        // Looks up the spec using the last quest ID, so the reward shown is the one for that final
        // quest.
        var adventQuestSpec = GameInstance.Instance.AdventQuestSpecManager.FindQuestByIndex(groupID, lastQuestID);
        RewardValueLabel.text = adventQuestSpec.FirstFinishRewardGem.ToString();
    }
}
