/*
 * Keeps the client's copy of pub commissions and drives their network round trips. LoadFromServer
 * builds CurrentCommissionList from account info and then marks entries as purchased, completed or
 * canceled. The refresh, start, complete and cancel calls send a request and change the list only
 * inside the response callback, and most of them then redraw UiWinPub and re-init the quest info
 * panel. CheckRequestCompleted tests a commission's goal by request type, and SetNewIcon uses it
 * to set or clear the Pub badge on the bottom menu. LoadFromServer must run before the instance
 * methods that read CurrentCommissionList.
 */
using System;
using System.Collections.Generic;
using gartaVel.Engine.Time;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using PacketInfo = Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class PubRequestDataManager
{
    /// <summary>
    /// True after a gem-paid refresh and false after a free one; the initial value comes from the
    /// account info.
    /// </summary>
    public bool PubRequestRefreshed { get; private set; }
    /// <summary>
    /// Set from account info and from each refresh response.
    /// </summary>
    public UTCDateTime NextFreeCommissionTime { get; private set; }

    /// <summary>
    /// Null until LoadFromServer runs, which is why SetNewIcon checks for null.
    /// </summary>
    public List<PubRequest> CurrentCommissionList { get; private set; }
    //=============================================================================
    // Creation & Destruction
    //=============================================================================
    public PubRequestDataManager()
    {
    }
    //=============================================================================
    // Public methods
    //=============================================================================
    public void LoadFromServer(PacketInfo.AccountInfo info)
    {
        // The list is rebuilt from scratch on each load, so entries from an earlier load are
        // dropped.
        CurrentCommissionList = new List<PubRequest>();
        CurrentCommissionList.Clear();

        PubRequestRefreshed = info.PubRequestRefreshed;

        var pubRequetInfo = info.PubRequestInfo;
        NextFreeCommissionTime = pubRequetInfo.NextFreeCommissionTime;
        // Each entry pairs an instance ID with a spec index, and both are handed to the PubRequest
        // constructor.
        foreach (var pair in pubRequetInfo.CurrentCommissionList)
        {
            CurrentCommissionList.Add(new PubRequest(pair.Key, pair.Value));
        }

        foreach (var item in pubRequetInfo.PurchasedCommissionList)
        {
            var purchasedItem = item.Value;
            // Find returns null when no current commission has this instance ID, so purchased
            // records without a matching entry are ignored.
            var listItem = CurrentCommissionList.Find(x => x.InstanceID == purchasedItem.InstanceID);
            if (listItem != null)
            {
                listItem.IsPurchased = true;
                // The end time and progress come from the server record rather than being
                // recomputed on the client.
                listItem.RequestEndTime = purchasedItem.RequestEndTime;
                listItem.CurrentProgress = purchasedItem.CurrentProgress;
            }
        }

        // The completed and canceled lists carry only instance IDs, so only the status flag can be
        // set from them.
        foreach (var item in pubRequetInfo.CompletedCommissionList)
        {
            var instanceID = item;
            var listItem = CurrentCommissionList.Find(x => x.InstanceID == instanceID);
            if (listItem != null)
            {
                listItem.IsCompleted = true;
            }
        }

        foreach (var item in pubRequetInfo.CanceledCommissionList)
        {
            var instanceID = item;
            var listItem = CurrentCommissionList.Find(x => x.InstanceID == instanceID);
            if (listItem != null)
            {
                listItem.IsCanceled = true;
            }
        }

        // The badge is recomputed after all the status flags are in place, because it depends on
        // IsPurchased and progress.
        SetNewIcon();
    }

    /// <summary>
    /// A useGem of 0 requests the free refresh, and any other value requests a gem-paid one. The
    /// list is emptied at once and refilled only when the server responds.
    /// </summary>
    public void RefreshCommissionList(
        int useGem,
        CallbackDelegate<List<PubRequest>> callback
    )
    {
        var refreshPubRequestInfo = new PacketInfo.RefreshPubRequestInfo();
        refreshPubRequestInfo.UseGem = useGem;
        CurrentCommissionList.Clear();

        if (useGem == 0)
        {
            // Moves the free-refresh time one day ahead on the client at once; the callback later
            // replaces it with the server's value.
            NextFreeCommissionTime = NextFreeCommissionTime.AddDays(1);
        }

        GameInstance.Instance.Network.PubRequest.RefreshPubRequest(
            refreshPubRequestInfo,
            (PacketInfo.RefreshPubRequestResultInfo response) =>
            {
                foreach (var pair in response.CommissionList)
                {
                    // The server sends the spec index as a different numeric type, so it is cast
                    // to int here.
                    CurrentCommissionList.Add(new PubRequest(pair.Key, (int)pair.Value));
                }

                if (useGem == 0)
                {
                    PubRequestRefreshed = false;
                }
                else
                {
                    PubRequestRefreshed = true;

                    // Only the gem path charges the player, and the charge is made on the client
                    // through AccountProcedure.Pay.
                    AccountProcedure.Pay(CostType.GEM, 60);
                }

                NextFreeCommissionTime = response.NextFreeCommissionTime;

                // The callback receives the same list instance that this manager holds.
                if (callback != null)
                    callback(CurrentCommissionList);
            });
    }

    public void StartCommission(PubRequest commission)
    {
        // The entry is looked up in the manager's own list by instance ID, so the request is built
        // from that entry's spec and not from the caller's object.
        var listItem = CurrentCommissionList.Find(x => x.InstanceID == commission.InstanceID);
        var startPubRequestInfo = new PacketInfo.StartPubRequestInfo();
        startPubRequestInfo.InstanceID = listItem.InstanceID;
        startPubRequestInfo.RequestSpecIndex = listItem.Spec.Id;
        startPubRequestInfo.RequestRunningTime = listItem.Spec.RunningTime;
        startPubRequestInfo.RequestType = listItem.Spec.RequestType;

        GameInstance.Instance.Network.PubRequest.StartPubRequest(
            startPubRequestInfo,
            (PacketInfo.StartPubRequestResultInfo response) =>
            {
                var item = CurrentCommissionList.Find(x => x.InstanceID == response.InstanceID);
                item.IsPurchased = true;
                // The end time is set locally as the current time plus the spec's RunningTime in
                // seconds. For example, a RunningTime of 3600 gives an end time one hour from now.
                item.RequestEndTime = TimeManager.Now().AddSeconds(listItem.Spec.RunningTime);
                item.CurrentProgress = 0;

                var winPub = GameObject.FindObjectOfType<UiWinPub>();
                // The pub window is found in the scene and redrawn from this manager's list once
                // the state has changed.
                winPub.UpdatePubList(GameInstance.Instance.PlayerData.PubRequestDataManager.CurrentCommissionList);
                MenuPanel.Instance.InnMenuController.QuestInfo.Init();
            });
    }

    public void CompleteCommission(PubRequest commission)
    {
        var listItem = CurrentCommissionList.Find(x => x.InstanceID == commission.InstanceID);
        var completePubRequestInfo = new PacketInfo.CompletePubRequestInfo();
        completePubRequestInfo.InstanceID = listItem.InstanceID;

        GameInstance.Instance.Network.PubRequest.CompletePubRequest(
            completePubRequestInfo,
            (PacketInfo.CompletePubRequestResultInfo response) =>
            {
                var rewardItems = new List<ItemInstance>();

                // Each reward is unpacked once, and that same instance is both added to the
                // inventory and shown in the result popup.
                foreach (var item in response.RewardItems)
                {
                    var itemInstance = item.Unpack();
                    GameInstance.Instance.PlayerData.InventoryData.AddItem(itemInstance, true);

                    rewardItems.Add(itemInstance);
                }

                // Gold, gem, heart and mileage amounts are each read from RewardMoneys. Heart is
                // credited as stamina.
                AccountProcedure.IncreaseGold(response.RewardMoneys[CostType.GOLD]);
                AccountProcedure.IncreaseGem(response.RewardMoneys[CostType.GEM]);
                AccountProcedure.IncreaseStamina(response.RewardMoneys[CostType.HEART]);
                AccountProcedure.IncreaseMileage(response.RewardMoneys[CostType.MILEAGE]);

                // The entry found before the request is flagged as completed, and it stays in the
                // list unless the server names a follow-up request.
                listItem.IsCompleted = true;
                listItem.IsPurchased = false;

                UiWinPopUpPubCommissionResult.Create(
                    listItem.Spec,
                    rewardItems);

                // Each completion adds one to the COMPLETE_PUB_REQ mission count.
                GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.COMPLETE_PUB_REQ, 1);

                UiSysMsgRequestClear.CreateAndPushMessage(ConstString.UI_CompletedCommission);
                
                // A NextRequestInstanceID of 0 means no follow-up. Otherwise the finished entry is
                // removed and the new request is appended at the end of the list, so list order
                // can change.
                if (response.NextRequestInstanceID != 0)
                {
                    CurrentCommissionList.RemoveAll(x => x.InstanceID == commission.InstanceID);

                    CurrentCommissionList.Add(new PubRequest(response.NextRequestInstanceID, response.NextRequestSpecIndex));
                }

                var winPub = GameObject.FindObjectOfType<UiWinPub>();
                winPub.UpdatePubList(GameInstance.Instance.PlayerData.PubRequestDataManager.CurrentCommissionList);

                // The badge is recomputed after the list changes, so it can clear once no
                // purchased commission is still finished.
                SetNewIcon();

                MenuPanel.Instance.InnMenuController.QuestInfo.Init();
            });        
    }

    public void CancelCommission(PubRequest commission)
    {
        // Cancel reuses the complete-request packet types, and only the instance ID is filled in.
        var listItem = CurrentCommissionList.Find(x => x.InstanceID == commission.InstanceID);
        var completePubRequestInfo = new PacketInfo.CompletePubRequestInfo();
        completePubRequestInfo.InstanceID = listItem.InstanceID;

        GameInstance.Instance.Network.PubRequest.CancelPubRequest(
            completePubRequestInfo,
            (PacketInfo.CompletePubRequestResultInfo response) =>
            {
                // The entry is kept in the list and only its flags change.
                listItem.IsCanceled = true;
                listItem.IsPurchased = false;

                var winPub = GameObject.FindObjectOfType<UiWinPub>();
                winPub.UpdatePubList(GameInstance.Instance.PlayerData.PubRequestDataManager.CurrentCommissionList);

                MenuPanel.Instance.InnMenuController.QuestInfo.Init();
            });
    }

    /// <summary>
    /// Returns every scenario dungeon stage whose drop set lists targetItemIndex as a base item, in
    /// spec order. Stages whose drop set ID has no match are skipped, and the result is empty when
    /// nothing matches.
    /// </summary>
    public static List<ScenarioDungeonStageSpec> GetAllScenarioDungeonSpecs(int targetItemIndex)
    {
        List<ScenarioDungeonStageSpec> targetSpecList = new List<ScenarioDungeonStageSpec>();

        List<ScenarioDungeonStageSpec> allDungeonSpecs = GameInstance.Instance.ScenarioDungeonStageSpec.GetAllSpecs;

        foreach (var dungeonStageSpec in allDungeonSpecs)
        {
            var itemDropSetSpec = GameInstance.Instance.ItemDropSetManager.FindById(dungeonStageSpec.DropSetId);
            if (itemDropSetSpec == null)
                continue;

            if (itemDropSetSpec.baseItemIdList.Exists(x => x == targetItemIndex))
            {
                targetSpecList.Add(dungeonStageSpec);
            }
        }

        return targetSpecList;
    }

    /// <summary>
    /// Returns every exploration spec whose drop set lists targetItemIndex as a base item, in spec
    /// order.
    /// </summary>
    public static List<ExplorationSpec> GetAllExplorationSpecs(int targetItemIndex)
    {
        List<ExplorationSpec> targetSpecList = new List<ExplorationSpec>();

        List<ExplorationSpec> allSpecs = GameInstance.Instance.ExplorationSpec.GetAllSpecs();

        foreach (var spec in allSpecs)
        {
            var itemDropSetSpec = GameInstance.Instance.ItemDropSetManager.FindById(spec.DropSetID);
            if (itemDropSetSpec.baseItemIdList.Exists(x => x == targetItemIndex))
            {
                targetSpecList.Add(spec);
            }
        }

        return targetSpecList;
    }

    /// <summary>
    /// Decides whether a commission's goal is met. The progress value counts only for
    /// non-collecting goals, and for level-rising goals the player's current level is used instead.
    /// </summary>
    public bool CheckRequestCompleted(
        PubRequestSpec spec,
        int progress)
    {
        if (spec == null)
            return false;
        
        switch (spec.RequestType)
        {
            case PubRequestType.COLLECTING:
                // Every listed item must be held in at least its required count. The counts come
                // from a parallel Number list with the same index, and an empty item list returns
                // true.
                for (int i = 0; i < spec.CollectingSpec.ItemID.Count; i++)
                {
                    int itemIndex = spec.CollectingSpec.ItemID[i];
                    int itemCount = spec.CollectingSpec.Number[i];

                    var itemSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(itemIndex);
                    // Item IDs with no base spec are skipped and do not block completion.
                    if (itemSpec == null)
                        continue;

                    var currentHaveCount = GameInstance.Instance.PlayerData.InventoryData.GetMiscItemTotalCount(itemIndex);
                    if (currentHaveCount < itemCount)
                    {
                        return false;
                    }
                }
                return true;

            case PubRequestType.ACTING:
                PubActingRequestSpec actingRequestSpec = spec.ActingSpec;

                if (actingRequestSpec.MissionType == PubRareRequestMissionType.MY_TEAM_LEVEL_RISING)
                {
                    // MissionTarget holds a LevelType member name, which is parsed and used to
                    // read the player's current level. For example, with a ClearConditionNum of
                    // 10, a level of 10 passes and a level of 9 fails.
                    LevelType levelType = (LevelType)System.Enum.Parse(typeof(LevelType), actingRequestSpec.MissionTarget);
                    var myLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel(levelType).Level;

                    if (myLevel >= actingRequestSpec.ClearConditionNum)
                    {
                        return true;
                    }
                }
                else
                {
                    // Other acting missions compare the stored progress. With a ClearConditionNum
                    // of 5, a progress of 5 returns true and a progress of 4 returns false.
                    if (progress >= actingRequestSpec.ClearConditionNum)
                    {
                        return true;
                    }
                }

                return false;

            case PubRequestType.PLAYING:
                if (progress >= spec.PlayingSpec.ClearConditionNum)
                {
                    return true;
                }
                return false;

            case PubRequestType.QUEST_ITEM:
                // Quest-item goals are read through MainQuestSpec and follow the same
                // level-or-progress rule as acting goals.
                PubQuestItemRequestSpec questItemRequestSpec = ((spec) as MainQuestSpec).QuestItemRequestSpec;

                if (questItemRequestSpec.MissionType == PubRareRequestMissionType.MY_TEAM_LEVEL_RISING)
                {
                    LevelType levelType = (LevelType)System.Enum.Parse(typeof(LevelType), questItemRequestSpec.MissionTarget);
                    var myLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel(levelType).Level;

                    if (myLevel >= questItemRequestSpec.ClearConditionNum)
                    {
                        return true;
                    }
                }
                else
                {
                    if (progress >= questItemRequestSpec.ClearConditionNum)
                    {
                        return true;
                    }
                }

                return false;

            default:
                // Any request type not handled above throws NotSupportedException.
                throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Sets or clears the Pub badge on the bottom menu. A finished purchased commission takes
    /// precedence, then a finished current main quest; otherwise the badge is cleared.
    /// </summary>
    public void SetNewIcon()
    {
        if (CurrentCommissionList == null)
            return;

        // Only purchased commissions are checked, and the first one that is finished sets the
        // badge and ends the method.
        var purchasedCommissions = CurrentCommissionList.FindAll(x => x.IsPurchased == true);
        foreach (var commission in purchasedCommissions)
        {
            if (CheckRequestCompleted(commission.Spec, commission.CurrentProgress))
            {
                GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(MenuItemType.Pub);
                return;
            }
        }

        var dataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;
        // A CurrentInstanceID of 0 means no main quest is active, so the quest check is skipped.
        if (dataManager.CurrentInstanceID != 0 && dataManager.CheckQuestCompleted(dataManager.CurrentQuestSpec, dataManager.CurrentProgress))
        {
            GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(MenuItemType.Pub);

            // Along with the badge, a finished main quest clears its notification icons and opens
            // the FINISH dialog, so each call that reaches this branch shows the dialog again.
            dataManager.NotiIconController.ClearAll();

            MainQuestDialogProcedure.ShowDialog(dataManager.CurrentQuestSpec, MainQuestDescType.FINISH);

            return;
        }

        GameInstance.Instance.GlobalObjects.InnBottomMenu.ClearNewEvent(MenuItemType.Pub);
    }
}
