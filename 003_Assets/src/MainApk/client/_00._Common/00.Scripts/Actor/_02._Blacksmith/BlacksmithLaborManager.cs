/*
 * Keeps the client's list of blacksmith item-modify jobs and keeps heroes, items, workbenches,
 * inventory and the shared labor party in step with server replies. LoadFromServer rebuilds jobs
 * from account info. AddWork, CompleteWork, CancelWork and BoostAllWork each send a request and
 * change local state only inside the reply callback. Each job is registered with
 * BlacksmithWorkbenchManager by bench index. Its workers join or leave the single ItemModifyParty
 * on the account data, which is created for the first workers and set to null when its last hero
 * leaves. Party changes run as coroutines on the actor controller.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using System.Collections;
using System.Collections.Generic;
using gartaVel.Engine.Time;

public class BlacksmithLaborManager
{
    #region Fields
    public List<BlacksmithLabor> BlacksmithWorkList = new List<BlacksmithLabor>();
    #endregion

    #region Constructor
    public BlacksmithLaborManager()
    {
    }
    #endregion

    #region Procedure
    /// <summary>
    /// Each job's target item is looked up by instance id among equipment, including items held by
    /// heroes, and the job is then registered on its bench. The party coroutine starts only after
    /// all jobs have been built.
    /// </summary>
    public void LoadFromServer(AccountInfo info)
    {
        var blacksmithWorkList = info.BlacksmithWorkInfo;
        foreach (var blacksmithInfo in blacksmithWorkList)
        {
            ItemInstance targetItem
                = GameInstance.Instance.PlayerData.InventoryData.FindEquipmentItemWithHeroInventory(blacksmithInfo.Value.ItemInstanceID);
            var blacksmith = CreateBlacksmithFromInfo(blacksmithInfo.Value, targetItem);
            BlacksmithWorkList.Add(blacksmith);
            GameInstance.Instance.BlacksmithWorkbenchManager.RegisterWork(blacksmith.WorkbenchIndex, blacksmith);
        }
        GameInstance.Instance.ActorController.StartCoroutine(InitializeLaborParty(BlacksmithWorkList));
    }

    public BlacksmithLabor CreateBlacksmithFromInfo(ModifyWorkInfo info, ItemInstance item)
    {
        List<HeroData> workers = new List<HeroData>();
        // Each worker is resolved by id, flagged as modifying, and given this job as owner;
        // RegisterWork later sets the same two values again.
        for (int workerIndex = 0; workerIndex < info.WorkersID.Count; workerIndex++)
        {
            var hero = GameInstance.Instance.PlayerData.HeroManager.FindById(info.WorkersID[workerIndex]);
            hero.ActionType.AddActionType(HeroActionType.ItemModifying);
            workers.Add(hero);
            hero.OwnerPartyID = info.InstanceID;
        }
        // The modify spec is chosen by the job's blacksmith level and the item's rarity.
        ItemGenModifySpec modifySpec = GameInstance.Instance.ItemGenSpec.GetModifySpec(info.BlacksmithLevel, info.Rarity);
        return new BlacksmithLabor(info.InstanceID, workers, item, modifySpec, info.StartTime, info.FinishTime, info.WorkbenchIndex, info.WorkDurationInSecond);
    }

    public void AddWork(ItemInstance targetItem, List<HeroData> workers, int workbenchIndex, System.Action callback)
    {
        ModifyWorkBeginRequestInfo work = new ModifyWorkBeginRequestInfo();
        // An item counts as equipped when its owner hero id is nonzero.
        work.OwnerHeroId = targetItem.OwnerHeroInstanceId;
        work.IsEquipped = targetItem.OwnerHeroInstanceId != 0;
        work.EquippedSlotIndex = targetItem.EquippedSlotIndex;
        work.ItemInstanceID = targetItem.InstanceID;
        work.OptionFixedStatus = targetItem.OptionFixed;
        work.WorkbenchIndex = workbenchIndex;
        work.WorkersID = new List<long>();
        for (int i = 0; i < workers.Count; i++)
        {
            work.WorkersID.Add(workers[i].InstanceID);
        }
        // Nothing changes locally until the server replies. The party coroutine is started before
        // the job is added to the list and runs alongside the rest of the callback.
        GameInstance.Instance.Network.Item.ModifyBegin(work,
            new CallbackDelegate<ModifyWorkInfo>(response =>
            {
                targetItem.ModifyBegin();
                BlacksmithLabor blacksmith = GameInstance.Instance.PlayerData.BlacksmithLaborManager.CreateBlacksmithFromInfo(response, targetItem);
                GameInstance.Instance.ActorController.StartCoroutine(AddLaborParty(blacksmith));
                BlacksmithWorkList.Add(blacksmith);
                // Repeats the flag and owner id that CreateBlacksmithFromInfo already set, using
                // the reply's instance id.
                for (int workerIndex = 0; workerIndex < blacksmith.Workers.Count; workerIndex++)
                {
                    blacksmith.Workers[workerIndex].ActionType.AddActionType(HeroActionType.ItemModifying);
                    blacksmith.Workers[workerIndex].OwnerPartyID = response.InstanceID;
                }
                MenuItemNewIconControlProcedure.UpdateBlacksmithRoom();
                GameInstance.Instance.BlacksmithWorkbenchManager.RegisterWork(blacksmith.WorkbenchIndex, blacksmith);
                GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.MODIFY, 1);
                AccountProcedure.Pay(CostType.Gold, response.UsedGold);

                // Materials are pairs of item index and count. For example, a pair of index 5 and
                // count 3 removes three of misc item 5.
                for (int materialIndex = 0; materialIndex < blacksmith.ModifySpec.Materials.Count; ++materialIndex)
                {
                    int itemIndex = blacksmith.ModifySpec.Materials[materialIndex].Key;
                    int itemCount = blacksmith.ModifySpec.Materials[materialIndex].Value;
                    GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem(itemIndex, itemCount);
                }
                // The caller's callback runs only after a successful reply, once all local changes
                // are done.
                callback();
            }));
    }

    public void CompleteWork(BlacksmithLabor work, UiWinItemModifyOption workListWindow, bool isInstanceComplete, int gemCost)
    {
        ModifyWorkDoneRequestInfo request = new ModifyWorkDoneRequestInfo()
        {
            WorkID = work.InstanceID,
            InstantComplete = isInstanceComplete
        };
        // The menu entry is removed before the request is sent, so it is gone even if the reply
        // never arrives.
        MenuItemNewIconControlProcedure.RemoveWork(work.InstanceID);
        GameInstance.Instance.Network.Item.ModifyDone(request,
            new CallbackDelegate<ModifyWorkDonePermitInfo>(response =>
            {
                ItemInstance item = work.TargetItem;
                item.Options = response.Modified.Options;
                item.OptionValues = response.Modified.OptionValues;
                item.OptionFixed = response.Modified.OptionFixed;
                // The result window gets the item with its new options plus the old fixed-option
                // flags taken from the reply.
                bool[] oldOptionFixedInfo = response.OldOptionFixedInfo;
                item.ModifyDone();
                GameInstance.Instance.BlacksmithWorkbenchManager.DeregisterWork(work.WorkbenchIndex);
                for (int workerIndex = 0; workerIndex < work.Workers.Count; workerIndex++)
                {
                    work.Workers[workerIndex].ActionType.ClearActionType(HeroActionType.ItemModifying);
                    work.Workers[workerIndex].OwnerPartyID = 0;
                    // Each worker's blacksmith mastery points are recomputed from their current
                    // value and the reply's increment.
                    work.Workers[workerIndex].BlacksmithPoint
                        = CommonCalculator.MasteryPoint(
                            work.Workers[workerIndex].BlacksmithPoint,
                            response.BlacksmithPointIncrement,
                            work.Workers[workerIndex].HeroSpec.UniqueName, HeroMasteryType.Blacksmith);
                }
                CompleteLaborParty(work);
                BlacksmithWorkList.RemoveAll(x => x.InstanceID == work.InstanceID);
                MainQuestProcedure.UpdateQuestProgress(Inn.Network.API.Definitions.Spec.PubRareRequestMissionType.MODIFY, "Modify");

                UiWinModifyItemOptionResult.Create(item, oldOptionFixedInfo, work.ModifySpec);

                // Gems are charged only for instant completion, after the result window is
                // created, and the amount is the caller's gemCost.
                if (isInstanceComplete)
                {
                    AccountProcedure.Pay(CostType.Gem, gemCost);
                }
            }));
    }

    public void CancelWork(BlacksmithLabor work, UiWinItemModifyOption workListWindow)
    {
        ModifyWorkCancelRequestInfo request = new ModifyWorkCancelRequestInfo()
        {
            WorkID = work.InstanceID
        };
        // On success, the item leaves its modifying state with its options unchanged and the
        // workers are freed. The window that was passed in is then reinitialized.
        GameInstance.Instance.Network.Item.ModifyCancel(request,
            new CallbackDelegate(delegate ()
            {
                ItemInstance item = work.TargetItem;
                item.ModifyDone();
                for (int workerIndex = 0; workerIndex < work.Workers.Count; workerIndex++)
                {
                    work.Workers[workerIndex].ActionType.ClearActionType(HeroActionType.ItemModifying);
                    work.Workers[workerIndex].OwnerPartyID = 0;
                }
                CompleteLaborParty(work);
                BlacksmithWorkList.RemoveAll(x => x.InstanceID == work.InstanceID);
                MenuItemNewIconControlProcedure.RemoveWork(work.InstanceID);
                GameInstance.Instance.BlacksmithWorkbenchManager.DeregisterWork(work.WorkbenchIndex);
                workListWindow.Init();
            }));
    }

    /// <summary>
    /// Boosts every job through the player's manager, sending one separate request per job.
    /// </summary>
    public static void BoostWork()
    {
        var manager = GameInstance.Instance.PlayerData.BlacksmithLaborManager;
        manager.BoostAllWork();
    }

    private void BoostAllWork()
    {
        for (int i = 0; i < BlacksmithWorkList.Count; i++)
        {
            BlacksmithLabor work = BlacksmithWorkList[i];
            var request = new ModifyWorkBoostRequestInfo();
            request.WorkID = work.InstanceID;
            GameInstance.Instance.Network.Item.ModifyBoost(request,
                new CallbackDelegate(delegate ()
                {
                    // Each successful reply moves that job's finish time 30 seconds earlier and
                    // shifts the boost-time pair. The old second entry becomes the first, and now
                    // becomes the second, so boosts at times A and then B leave the pair as A, B.
                    work.FinishTime = work.FinishTime.AddSeconds(-30);
                    MenuItemNewIconControlProcedure.BoostWork(work.InstanceID, work.FinishTime);
                    var timeList = GameInstance.Instance.PlayerData.AccountData.BoostTimeController[BoostWorkType.ModifyItem];
                    timeList[0] = timeList[1];
                    timeList[1] = TimeManager.Now();
                }));
        }
    }

    /// <summary>
    /// The first job with workers creates ItemModifyParty from the Blacksmith level data and starts
    /// it working; later jobs only add their heroes. A job with no workers is skipped, and a null
    /// job throws.
    /// </summary>
    private IEnumerator AddLaborParty(BlacksmithLabor work)
    {
        if (work == null)
            throw new System.InvalidOperationException("[AddLaborParty-Blacksmith] Wrong work.");
        if (work.Workers.Count == 0)
            yield break;
        var manager = GameInstance.Instance.PlayerData.AccountData;
        HeroLaborEventParty party = manager.ItemModifyParty;
        if (party == null)
        {
            LevelData lvData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Blacksmith);
            party = new HeroLaborEventParty(work.Workers, HeroLaborEventType.ModifyingItem, lvData);
            manager.ItemModifyParty = party;
            yield return GameInstance.Instance.ActorController.StartCoroutine(party.StartWorking());
        }
        else
        {
            yield return GameInstance.Instance.ActorController.StartCoroutine(party.AddHeroesToParty(work.Workers));
        }
    }

    /// <summary>
    /// Removes the job's heroes from the party. When the party becomes empty it is set to null, so
    /// the next job creates a fresh one. A missing party throws.
    /// </summary>
    private void CompleteLaborParty(BlacksmithLabor work)
    {
        if (work == null)
            throw new System.InvalidOperationException("[CompleteLaborParty-Blacksmith] Wrong work.");
        if (work.Workers.Count == 0)
            return;
        var manager = GameInstance.Instance.PlayerData.AccountData;
        HeroLaborEventParty party = manager.ItemModifyParty;
        if (party == null)
            throw new System.InvalidOperationException("[CompleteLaborParty-Blacksmith] Wrong ItemModifyParty.");
        party.RemoveHeroesFromParty(work.Workers);
        if (party.Party.Count == 0)
            manager.ItemModifyParty = null;
    }

    /// <summary>
    /// Adds the jobs one after another, each waiting for the previous party change, so the first
    /// job creates the party before the others join it.
    /// </summary>
    IEnumerator InitializeLaborParty(List<BlacksmithLabor> workList)
    {
        foreach (var labor in workList)
        {
            yield return GameInstance.Instance.ActorController.StartCoroutine(AddLaborParty(labor));
        }
    }
    #endregion

    #region Public Property
    /// <summary>
    /// The first job in list order that has any workers, or null if there is none.
    /// </summary>
    public BlacksmithLabor CurrShowingWork
    {
        get
        {
            for (int i = 0; i < BlacksmithWorkList.Count; i++)
            {
                BlacksmithLabor work = BlacksmithWorkList[i];
                if (work.Workers.Count > 0)
                    return work;
            }
            return null;
        }
    }
    #endregion

    #region Helper
    /// <summary>
    /// Returns false only while the first entry of the ModifyItem boost-time list lies in the
    /// future.
    /// </summary>
    public static bool IsBoostable()
    {
        var manager = GameInstance.Instance.PlayerData.AccountData;
        var timeList = manager.BoostTimeController[BoostWorkType.ModifyItem];

        if (timeList[0] > TimeManager.Now())
            return false;

        return true;
    }
    #endregion
}
