/*
 * Tracks an account's advent quest progress: the cleared quest IDs, the active quest and its
 * progress, loaded from AccountInfo. NextQuestIndex is one past the highest cleared ID, capped at
 * the group's last quest, and CurrentSpec looks that quest up. StartQuest and CompleteQuest send
 * network requests and change this state and the UiWinPopUpAdventPrepare panel only in their
 * success callbacks. CompleteQuest first checks requirements locally and stops with a notice when
 * they are unmet.
 */
using System;
using System.Collections.Generic;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class AdventQuestDataManager
{
    public List<int> ClearedQuestList;
    public int CurrentQuestIndex;
    public int CurrentProgress;

    /// <summary>
    /// This returns the spec of NextQuestIndex, not of CurrentQuestIndex.
    /// </summary>
    public AdventQuestSpec CurrentSpec
    {
        get
        {
            var next = NextQuestIndex;
            return GameInstance.Instance.AdventQuestSpecManager.FindQuestByIndex(
                GameInstance.Instance.AdventSpecManager.AdventGroupID, next);
        }
    }

    /// <summary>
    /// Examples: cleared [1, 3, 2] gives 4, and an empty list gives 1. If the group's last quest ID
    /// is 3, cleared [3] still gives 3 rather than 4.
    /// </summary>
    public int NextQuestIndex
    {
        get
        {
            var curNo = 0;
            foreach (var no in ClearedQuestList)
            {
                if (no > curNo)
                {
                    curNo = no;
                }
            }
            curNo++;

            var lastNo =
                GameInstance.Instance.AdventQuestSpecManager.LastQuestID(
                    GameInstance.Instance.AdventSpecManager.AdventGroupID);
            if (curNo > lastNo)
                curNo = lastNo;

            return curNo;
        }
    }

    public void LoadFromServer(AccountInfo info)
    {
        var questInfo = info.AdventQuestInfo;
        ClearedQuestList = questInfo.ClearedQuests;
        CurrentQuestIndex = questInfo.CurrentQuest.CurrentQuestIndex;
        CurrentProgress = questInfo.CurrentQuest.CurrentProgress;
    }

    public void StartQuest()
    {
        var info = new StartAdventQuestInfo
        {
            QuestID = NextQuestIndex
        };
        // FindObjectOfType in the callback expects the prepare panel to be present when the
        // response arrives.
        GameInstance.Instance.Network.AdventQuest.StartAdventQuest(info, () =>
        {
            // StartQuest doesn't change the cleared list, so this recomputed value matches the
            // QuestID that was sent.
            CurrentQuestIndex = NextQuestIndex;
            var questPanel = UnityEngine.Object.FindObjectOfType<UiWinPopUpAdventPrepare>();
            var rewardButton = questPanel.RewardButton;
            var startButton = questPanel.StartButton;
            rewardButton.SetActive(true);
            startButton.SetActive(false);
        });
    }

    public void CompleteQuest()
    {
        var info = new CompleteAdventQuestInfo()
        {
            QuestID = CurrentQuestIndex
        };
        var spec = GameInstance.Instance.AdventQuestSpecManager.FindQuestByIndex(
            GameInstance.Instance.AdventSpecManager.AdventGroupID,
            info.QuestID);
        // Gathering orders need every listed item count in the inventory, and grade quests need
        // CurrentProgress to reach the spec's condition number; other types go straight to the
        // request.
        switch (spec.RequestType)
        {
            case AdventQuestType.GatheringOrder:
                // ItemID and Num are parallel lists, read at the same index.
                for (var i = 0; i < spec.baseSpec.ItemID.Count; i++)
                {
                    var itemID = spec.baseSpec.ItemID[i];
                    var itemCount = spec.baseSpec.Num[i];
                    if (GameInstance.Instance.PlayerData.InventoryData.GetMiscItemTotalCount(itemID) < itemCount)
                    {
                        UiWinSimpleNotification.CreateA1(ConstString.UI_AdventQuestNotEnoughMaterialsMsg);
                        return;
                    }
                }
                break;
            case AdventQuestType.ImproveGrade:
                if (CurrentProgress < spec.rareSpec.ClearConditionNum)
                {
                    UiWinSimpleNotification.CreateA1(ConstString.UI_AdventQuestNotEnoughConditionsMsg);
                    return;
                }
                break;
        }
        GameInstance.Instance.Network.AdventQuest.CompleteAdventQuest(info,
            delegate(CompleteAdventQuestResultInfo response)
            {
                // Materials are removed only after the server confirms, so a failed request leaves
                // the inventory untouched.
                switch (spec.RequestType)
                {
                    case AdventQuestType.GatheringOrder:
                        for (var i = 0; i < spec.baseSpec.ItemID.Count; i++)
                        {
                            var itemID = spec.baseSpec.ItemID[i];
                            var itemCount = spec.baseSpec.Num[i];
                            GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem(itemID, itemCount); 
                        }
                        break;
                    case AdventQuestType.ImproveGrade:
                        break;
                }

                foreach (var reward in response.Rewards)
                {
                    GameInstance.Instance.PlayerData.InventoryData.AddItem(reward.Unpack(), true);    
                }
                // Adding the quest to the cleared list advances NextQuestIndex; the current index
                // and progress reset to 0 until the next StartQuest.
                ClearedQuestList.Add(CurrentQuestIndex);
                CurrentQuestIndex = 0;
                CurrentProgress = 0;

                var questPanel = UnityEngine.Object.FindObjectOfType<UiWinPopUpAdventPrepare>();
                questPanel.Init();
            });
    }
}
