/*
 * Builds the achievement list for the quest window. Each achievement spec from QuestSpecManager
 * becomes a UiWinAchievementItem.Data, except those whose prior quest is not cleared yet. While
 * doing so it sets HasNew when any unclaimed achievement has reached its goal and sums the points
 * of claimed ones into the score label. Refresh rebuilds everything and then lets the owning
 * UiWinQuest update its tab badges; items call it after a reward is claimed.
 */
using System.Collections.Generic;

using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

using UnityEngine;

/// <summary>
/// OwnerWindow is needed by Refresh; items reach this controller through Data.OwnerController.
/// </summary>
public class UiWinAchievementController : MonoBehaviour
{
    public AdvenceListContent QuestListContents;
    public UILabel SubTitleLabel;
    public UILabel AchieveLabel;
    public UiWinQuest OwnerWindow;

    /// <summary>
    /// True when at least one listed achievement is unclaimed but has a current value at or above
    /// its ClearValue; recomputed on each build.
    /// </summary>
    public bool HasNew { get; private set; }

    public void CreateListContents()
    {
        int score = 0;
        SubTitleLabel.text = ConstString.UI_QuestAchieveScore;
        MissionManager missionManager = GameInstance.Instance.PlayerData.MissionManager;
        QuestSpec[] questList = GameInstance.Instance.QuestSpecManager.GetAllAchievementSpecs();

        HasNew = false;

        List<object> list = new List<object>();
        for (int i = 0, count = questList.Length; i < count; i++)
        {
            QuestSpec spec = questList[i];

            var alreadyCleared = missionManager.IsCleared(spec);

            // Chained achievements: a PriorQuestId other than -1 hides this entry until that prior
            // quest is cleared, and a hidden entry adds nothing to HasNew or the score.
            if (spec.PriorQuestId != -1)
            {
                if (!missionManager.IsCleared(spec.PriorQuestId))
                {
                    continue;
                }
            }

            var data = new UiWinAchievementItem.Data();

            data.OwnerController = this;
            data.AlreadyCleared = alreadyCleared;
            data.CurrentValue = missionManager.GetCurrentValue(spec);
            data.Spec = spec;
            list.Add(data);

            if (!HasNew && !data.AlreadyCleared && data.CurrentValue >= data.Spec.ClearValue)
            {
                HasNew = true;
            }

            // Only claimed achievements add their AchievePoint to the score.
            if (data.AlreadyCleared)
            {
                score += spec.AchievePoint;
            }
        }

        // Order: unclaimed before claimed; among unclaimed, those that reached ClearValue before
        // those that have not; ties by ascending Spec.Id. Example: an unclaimed 10/10 item comes
        // before an unclaimed 3/10 item, which comes before any claimed one.
        list.Sort((x, y) =>
            {
                var xData = x as UiWinAchievementItem.Data;
                var yData = y as UiWinAchievementItem.Data;

                if (xData.AlreadyCleared)
                {
                    if (!yData.AlreadyCleared)
                    {
                        return 1;
                    }
                }
                else
                {
                    if (yData.AlreadyCleared)
                    {
                        return -1;
                    }

                    var xCleared = xData.CurrentValue >= xData.Spec.ClearValue;
                    var yCleared = yData.CurrentValue >= yData.Spec.ClearValue;

                    if (xCleared)
                    {
                        if (!yCleared)
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        if (yCleared)
                        {
                            return 1;
                        }
                    }
                }

                // Claimed pairs skip the progress check and are ordered by id alone.
                return xData.Spec.Id.CompareTo(yData.Spec.Id);
            });

        QuestListContents.SetData(list);
        // "#,##0" adds group separators: 12345 shows as 12,345 in an invariant-style culture, and
        // 0 shows as 0.
        AchieveLabel.text = score.ToString("#,##0");
    }

    public void Refresh()
    {
        this.CreateListContents();
        OwnerWindow.SetNewRewardIconsOnTab();
    }
}
