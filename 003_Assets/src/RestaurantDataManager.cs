/*
 * Tracks the account's running restaurant cooking jobs on the client and keeps them in step with
 * the server. LoadFromServer rebuilds RestaurantLabor entries from the account snapshot, then a
 * coroutine folds their workers into one shared cook party stored on AccountData. AddWork,
 * CompleteWork, CancelWork and BoostAllWork send requests and change local state only inside the
 * server response callbacks: hero action flags and OwnerPartyID, inventory, gold or gem payments,
 * mission and quest counters, and menu icons. restaurantWorkList is the shared state, and the
 * complete and cancel callbacks look jobs up in it by InstanceID, so a job must have been loaded
 * or added before it is finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using gartaVel.Engine.Time;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public class RestaurantDataManager
{
    /// <summary>
    /// Every running job known to the client. It is filled by LoadFromServer and the AddWork
    /// callback and pruned by InstanceID in the CompleteWork and CancelWork callbacks;
    /// LoadFromServer appends without clearing.
    /// </summary>
    private List<RestaurantLabor> restaurantWorkList = new List<RestaurantLabor>();

    public RestaurantDataManager()
    {
    }

    public void LoadFromServer(AccountInfo info)
    {
        // Only the dictionary values are used; the long keys are ignored, and the job's identity
        // comes from each info's InstanceID.
        foreach (KeyValuePair<long, RestaurantProductionInfo> kv in info.RestaurantProductionInfo)
        {
            this.restaurantWorkList.Add(this.CreateRestaurantFromInfo(kv.Value));
        }

        // The party setup starts only after every loaded job is in the list, and it walks the jobs
        // one at a time (see InitializeLaborParty).
        GameInstance.Instance.ActorController.StartCoroutine(this.InitializeLaborParty(restaurantWorkList));
    }

    /// <summary>
    /// Builds a job from a server record and also changes the heroes: each worker ID is resolved
    /// through HeroManager, gets the Cooking action flag and has OwnerPartyID set to the job's
    /// InstanceID.
    /// </summary>
    public RestaurantLabor CreateRestaurantFromInfo(RestaurantProductionInfo info)
    {
        List<HeroData> workerHeros = new List<HeroData>();
        for (int i = 0; i < info.WorkersID.Count; i++)
        {
            // If FindById returns null for an ID, the next line throws NullReferenceException.
            HeroData hero = GameInstance.Instance.PlayerData.HeroManager.FindById(info.WorkersID[i]);
            hero.ActionType.AddActionType(HeroActionType.Cooking);
            workerHeros.Add(hero);
            hero.OwnerPartyID = info.InstanceID;
        }
        return new RestaurantLabor(info.InstanceID, workerHeros, info.StartTime, info.FinishTime, info.WorkSpecIndex);
    }

    /// <summary>
    /// The passed work supplies only the spec index and worker IDs for the request; the callback
    /// replaces it with a job rebuilt from the response, so the caller's callback receives that new
    /// object.
    /// </summary>
    public void AddWork(RestaurantLabor work, Inn.Client.Network.RawClients.CallbackDelegate<RestaurantLabor> callback)
    {
        // Create work request
        StartRestaurantProductionRequestInfo request = new StartRestaurantProductionRequestInfo();
        request.RestaurantSpecIndex = work.SpecIndex;
        request.WorkersID = new List<long>();
        for (int i = 0; i < work.Workers.Count; i++)
        {
            request.WorkersID.Add(work.Workers[i].InstanceID);
        }

        // Send
        GameInstance.Instance.Network.Restaurant.StartProduction(request,
            (RestaurantProductionInfo response) =>
            {
                // Create work with result
                work = null;
                // CreateRestaurantFromInfo already sets Cooking and OwnerPartyID on each worker,
                // so the loop below sets the same values again.
                work = GameInstance.Instance.PlayerData.RestaurantDataManager.CreateRestaurantFromInfo(response);
                // Adding the workers to the cook party runs as a coroutine, so it may still be in
                // progress when the rest of this callback and the caller's callback run.
                GameInstance.Instance.ActorController.StartCoroutine(this.AddLaborParty(work));

                this.restaurantWorkList.Add(work);
                for (int i = 0; i < work.Workers.Count; i++)
                {
                    work.Workers[i].ActionType.AddActionType(HeroActionType.Cooking);
                    work.Workers[i].OwnerPartyID = response.InstanceID;
                }

                // Remove materials
                if (MainQuestQuestItemChecker.IsUseQuestItem(work.Spec) == true)
                {
                    var requestSpec = GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentQuestSpec.QuestItemRequestSpec;
                    var inventory = GameInstance.Instance.PlayerData.InventoryData;

                    for (int i = 0; i < requestSpec.QuestItemIDs.Count; i++)
                    {
                        // QuestItemIDs and QuestItemCounts are read by the same index; slots
                        // holding InvalidIndex are skipped.
                        if (requestSpec.QuestItemIDs[i] != ItemGenBaseSpec.InvalidIndex)
                        {
                            inventory.RemoveMiscItem(requestSpec.QuestItemIDs[i], requestSpec.QuestItemCounts[i]);
                        }
                    }

                    work.isUseQuestItem = true;
                }
                else
                {
                    // MaterialId and Quantity are parallel lists; for example, MaterialId [12,
                    // InvalidIndex] with Quantity [3, 0] removes 3 of item 12 and skips the second
                    // slot.
                    for (int i = 0; i < work.Spec.MaterialId.Count; i++)
                    {
                        if (work.Spec.MaterialId[i] != ItemGenBaseSpec.InvalidIndex)
                        {
                            GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem(work.Spec.MaterialId[i], work.Spec.Quantity[i]);
                        }
                    }

                    work.isUseQuestItem = false;
                }

                // Pay
                int costGold = work.Spec.RequireGold;
                // Gold comes from the spec's RequireGold, not from the response, and is charged
                // only after the server has accepted the job.
                AccountProcedure.Pay(CostType.Gold, costGold);

                // Each started job adds exactly one to the cooking mission count.
                GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.CookingFoodCount, 1);

                MenuItemNewIconControlProcedure.UpdateRestaurantRoom();

                if (callback != null) callback(work);
            });
    }

    /// <summary>
    /// The menu icon is removed right away, before the request is sent; everything else waits for
    /// the response.
    /// </summary>
    public void CompleteWork(RestaurantLabor work, CallbackDelegate callback)
    {
        // Create Complete Work Request
        CompleteRestaurantProductionRequestInfo request = new CompleteRestaurantProductionRequestInfo();
        request.WorkInstanceID = work.InstanceID;

        MenuItemNewIconControlProcedure.RemoveWork(work.InstanceID);


        // SEND
        GameInstance.Instance.Network.Restaurant.CompleteProduction(request,
            (RestaurantProductInfo response) =>
            {
                // The job is taken from the list by InstanceID rather than from the passed object.
                // If no entry matches, restWork is null and the loop throws.
                RestaurantLabor restWork = this.restaurantWorkList.Find(x => x.InstanceID == work.InstanceID);
                for (int i = 0; i < restWork.Workers.Count; i++)
                {
                    restWork.Workers[i].ActionType.ClearActionType(HeroActionType.Cooking);
                    restWork.Workers[i].OwnerPartyID = 0;
                    // New cook mastery is computed by CommonCalculator.MasteryPoint from the
                    // hero's current CookPoint, the spec's RewardCookPoint and the hero's unique
                    // name.
                    restWork.Workers[i].CookPoint = CommonCalculator.MasteryPoint(restWork.Workers[i].CookPoint, restWork.Spec.RewardCookPoint, restWork.Workers[i].HeroSpec.UniqueName, HeroMasteryType.Cook);
                }

                // Add result item
                GameInstance.Instance.PlayerData.InventoryData.AddMiscItem(response.ResultProduct.BaseItemIndex, response.ResultProduct.StackCount);

                // Show result popup
                ItemInstance itemInstance = response.ResultProduct.Unpack();
                UiWinPopUpCookResult.Create(restWork, itemInstance);

                // Takes the workers out of the shared cook party, dropping the party once it is
                // empty, and then deletes every list entry with this InstanceID.
                this.CompleteLaborParty(restWork);
                this.restaurantWorkList.RemoveAll(x => x.InstanceID == restWork.InstanceID);

                // Pay if necessary
                if (response.UseGem > 0)
                {
                    AccountProcedure.Pay(CostType.Gem, response.UseGem);
                }

                PubRequestProcedure.UpdateCommissionProgress(PubRareRequestMissionType.CookingFood);
                AdventQuestProcedure.UpdateCommissionProgress(AdventRareQuestMissionType.CookingFood);
                MainQuestProcedure.UpdateQuestProgress(PubRareRequestMissionType.CookingFood);

                if (callback != null) callback();
            });
    }

    /// <summary>
    /// Uses the same request type as CompleteWork but calls CancelProduction. No product, mastery
    /// or payment is applied, and the menu icon is removed only after the response arrives.
    /// </summary>
    public void CancelWork(RestaurantLabor work, CallbackDelegate callback)
    {
        // Create Cancel Work Request
        CompleteRestaurantProductionRequestInfo request = new CompleteRestaurantProductionRequestInfo();
        request.WorkInstanceID = work.InstanceID;

        // SEND
        GameInstance.Instance.Network.Restaurant.CancelProduction(request,
            (RestaurantProductInfo response) =>
            {
                RestaurantLabor restWork = this.restaurantWorkList.Find(x => x.InstanceID == work.InstanceID);
                for (int i = 0; i < restWork.Workers.Count; i++)
                {
                    restWork.Workers[i].ActionType.ClearActionType(HeroActionType.Cooking);
                    restWork.Workers[i].OwnerPartyID = 0;
                }

                this.CompleteLaborParty(restWork);
                this.restaurantWorkList.RemoveAll(x => x.InstanceID == restWork.InstanceID);

                MenuItemNewIconControlProcedure.RemoveWork(restWork.InstanceID);

                if (callback != null) callback();
            });
    }

    /// <summary>
    /// Static entry point that resolves the manager through GameInstance, so callers do not need an
    /// instance.
    /// </summary>
    public static void BoostWork()
    {
        RestaurantDataManager dataManager = GameInstance.Instance.PlayerData.RestaurantDataManager;
        dataManager.BoostAllWork();
    }

    /// <summary>
    /// Sends one boost request per job. work is declared inside the loop, so each callback captures
    /// its own job.
    /// </summary>
    private void BoostAllWork()
    {
        for (int i = 0; i < this.restaurantWorkList.Count; i++)
        {
            RestaurantLabor work = this.restaurantWorkList[i];
            BoostRestaurantProductionRequestInfo request = new BoostRestaurantProductionRequestInfo();
            request.WorkInstanceID = work.InstanceID;

            GameInstance.Instance.Network.Restaurant.BoostProduction(request,
                (RestaurantProductInfo response) =>
                {
                    // Shortens the job locally by BoostTime(30), in whatever unit BoostTime uses,
                    // and then passes the new FinishTime to the menu icon.
                    work.BoostTime(30);

                    GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.SpeedUp, 1);

                    MenuItemNewIconControlProcedure.BoostWork(work.InstanceID, work.FinishTime);

                    // The boost pair holds two times. Each response shifts slot 1 into slot 0 and
                    // stores the current time in slot 1. With several jobs, each response shifts
                    // the pair again.
                    var boostList = GameInstance.Instance.PlayerData.AccountData.BoostTimeController[BoostWorkType.Cook];
                    boostList[0] = boostList[1];
                    boostList[1] = TimeManager.Now();
                });
        }
    }

    /// <summary>
    /// Returns the first job with that spec index in list order, or null.
    /// </summary>
    public RestaurantLabor FindWorkBySpecID(int specID)
    {
        return this.restaurantWorkList.Find(x => x.SpecIndex == specID);
    }

    /// <summary>
    /// Throws on a null job; a job with no workers adds nothing. The first job to arrive creates
    /// the cook party with Cooking level data and starts it; later jobs add their workers to the
    /// existing party.
    /// </summary>
    private IEnumerator AddLaborParty(RestaurantLabor work)
    {
        if (work == null) throw new System.InvalidOperationException("[AddLaborParty-Restaurant] Wrong work.");

        if (work.Workers.Count == 0)
            yield break;

        HeroLaborEventParty cookParty = GameInstance.Instance.PlayerData.AccountData.CookParty;
        if (cookParty == null)
        {
            LevelData lvData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Cooking);
            cookParty = new HeroLaborEventParty(work.Workers, HeroLaborEventType.CookingFood, lvData);
            // The party is stored before the coroutine yields, so a later call finds it and takes
            // the add branch.
            GameInstance.Instance.PlayerData.AccountData.CookParty = cookParty;

            yield return GameInstance.Instance.ActorController.StartCoroutine(cookParty.StartWorking());
        }
        else
        {
            yield return GameInstance.Instance.ActorController.StartCoroutine(cookParty.AddHeroesToParty(work.Workers));
        }
    }

    /// <summary>
    /// Runs synchronously. It throws if the job has workers but no cook party exists, and clears
    /// AccountData.CookParty once the party's Party list is empty.
    /// </summary>
    private void CompleteLaborParty(RestaurantLabor work)
    {
        if (work == null) throw new System.InvalidOperationException("[CompleteLaborParty-Restaurant] Wrong work.");

        if (work.Workers.Count == 0)
            return;

        HeroLaborEventParty cookParty = GameInstance.Instance.PlayerData.AccountData.CookParty;
        if (cookParty == null) throw new System.InvalidOperationException("[CompleteLaborParty-Restaurant] Wrong CookParty.");

        cookParty.RemoveHeroesFromParty(work.Workers);

        if (cookParty.Party.Count == 0)
        {
            GameInstance.Instance.PlayerData.AccountData.CookParty = null;
        }
    }

    /// <summary>
    /// Each job's party join finishes before the next one starts.
    /// </summary>
    private IEnumerator InitializeLaborParty(List<RestaurantLabor> workList)
    {
        foreach (RestaurantLabor work in workList)
        {
            yield return GameInstance.Instance.ActorController.StartCoroutine(this.AddLaborParty(work));
        }
    }

    /// <summary>
    /// The first job in list order that has at least one worker, or null when there is none.
    /// </summary>
    public RestaurantLabor CurrShowingWork
    {
        get
        {
            for (int i = 0; i < this.restaurantWorkList.Count; i++)
            {
                RestaurantLabor work = this.restaurantWorkList[i];
                if (work.Workers.Count > 0)
                {
                    return work;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// A new array each call, so changing the array does not change the list, although the jobs
    /// themselves are shared.
    /// </summary>
    public RestaurantLabor[] GetAllWorkList()
    {
        return this.restaurantWorkList.ToArray();
    }

    /// <summary>
    /// Returns false while slot 0 of the cook boost pair is later than now, and true when it equals
    /// now or is earlier. For example, slot 0 set 5 seconds ahead gives false.
    /// </summary>
    public static bool IsBoostable()
    {
        var boostList = GameInstance.Instance.PlayerData.AccountData.BoostTimeController[BoostWorkType.Cook];

        if (boostList[0] > TimeManager.Now())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Callback type for CompleteWork and CancelWork; AddWork uses the network
    /// CallbackDelegate&lt;RestaurantLabor&gt; instead.
    /// </summary>
    public delegate void CallbackDelegate();
}
