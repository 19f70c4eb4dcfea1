/*
 * Tracks the alchemy works under way and keeps the heroes and the shared alchemy labor party in
 * step with them. LoadFromServer builds works from the account info, then a coroutine adds their
 * workers to the party one work after another. AddWork, CompleteWork, CancelWork and BoostAllWork
 * each send a request and change local state only in the server's callback: the work list, heroes'
 * action type and owner party, inventory, gold or gems, mission counts and the shop's new-icon
 * markers. The party is made when the first workers arrive and dropped once its last hero leaves.
 */
using System.Collections;
using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public class AlchemyDataManager
{
    /// <summary>
    /// Entries come only from server data and leave by completion or cancellation.
    /// </summary>
    private List<AlchemyLabor> alchemyWorkList = new List<AlchemyLabor>();

    public AlchemyDataManager()
    {
    }

    public void LoadFromServer(AccountInfo info)
    {
        // Appends without clearing the list, so each call adds to what is already there.
        foreach (KeyValuePair<long, AlchemyProductionInfo> kv in info.AlchemyProductionInfo)
        {
            this.alchemyWorkList.Add(this.CreateAlchemyFromInfo(kv.Value));
        }

        // The party is built by a coroutine on the actor controller after the list is filled, so
        // it is not ready when this method returns.
        GameInstance.Instance.ActorController.StartCoroutine(this.InitializeLaborParty(alchemyWorkList));
    }

    public AlchemyLabor CreateAlchemyFromInfo(AlchemyProductionInfo info)
    {
        List<HeroData> workerHeros = new List<HeroData>();
        for (int i = 0; i < info.WorkersID.Count; i++)
        {
            // Each worker must already be known to the hero manager. It is marked as doing alchemy
            // and tied to the work's instance id; CompleteWork and CancelWork reset that id to 0.
            HeroData hero = GameInstance.Instance.PlayerData.HeroManager.FindById(info.WorkersID[i]);
            hero.ActionType.AddActionType(HeroActionType.Alchemy);
            hero.OwnerPartyID = info.InstanceID;
            workerHeros.Add(hero);
        }

        return new AlchemyLabor(info.InstanceID, workerHeros, info.StartTime, info.FinishTime, info.SpecIndex);
    }

    // Starts the work on the server; the materials and gold it costs are taken once the server has started it.
    public void AddWork(AlchemyLabor work, Inn.Client.Network.RawClients.CallbackDelegate<AlchemyLabor> callback)
    {
        StartAlchemyProductionRequestInfo request = new StartAlchemyProductionRequestInfo();
        request.SpecIndex = work.SpecIndex;
        request.WorkersID = new List<long>();
        for (int i = 0; i < work.Workers.Count; i++)
        {
            request.WorkersID.Add(work.Workers[i].InstanceID);
        }

        GameInstance.Instance.Network.Alchemy.StartProduction(request,
            (AlchemyProductionInfo response) =>
            {
                AlchemyLabor startedWork = this.CreateAlchemyFromInfo(response);
                this.alchemyWorkList.Add(startedWork);
                GameInstance.Instance.ActorController.StartCoroutine(this.AddLaborParty(startedWork));

                AlchemySpec spec = startedWork.Spec;
                for (int i = 0; i < spec.MaterialId.Count; i++)
                {
                    // A slot holding the invalid index is an empty material slot and costs
                    // nothing; MaterialId and Quantity are read at the same position.
                    if (spec.MaterialId[i] != Inn.Network.API.Definitions.ItemGen.ItemGenBaseSpec.InvalidIndex)
                    {
                        GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem(spec.MaterialId[i], spec.Quantity[i]);
                    }
                }

                AccountProcedure.Pay(CostType.Gold, spec.RequireGold);

                GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.AlchemyLaborPlayCount, 1);

                MenuItemNewIconControlProcedure.UpdateShop();

                if (callback != null) callback(startedWork);
            });
    }

    public void CompleteWork(AlchemyLabor work, CallbackDelegate callback)
    {
        CompleteAlchemyProductionRequestInfo request = new CompleteAlchemyProductionRequestInfo();
        request.WorkInstanceID = work.InstanceID;

        // The shop marker is removed before the request goes out, while CancelWork removes it
        // inside the callback.
        MenuItemNewIconControlProcedure.RemoveWork(work.InstanceID);

        GameInstance.Instance.Network.Alchemy.CompleteProduction(request,
            (AlchemyProductInfo response) =>
            {
                // The work is looked up again by instance id, so the listed object's workers are
                // the ones cleared and credited.
                AlchemyLabor alchemyWork = this.alchemyWorkList.Find(x => x.InstanceID == work.InstanceID);
                for (int i = 0; i < alchemyWork.Workers.Count; i++)
                {
                    alchemyWork.Workers[i].ActionType.ClearActionType(HeroActionType.Alchemy);
                    alchemyWork.Workers[i].OwnerPartyID = 0;
                    // Mastery points come from CommonCalculator.MasteryPoint, given the current
                    // points, the spec's reward, the hero's unique name and the alchemy mastery
                    // type.
                    alchemyWork.Workers[i].AlchemyPoint = CommonCalculator.MasteryPoint(alchemyWork.Workers[i].AlchemyPoint, alchemyWork.Spec.RewardAlchemyPoint, alchemyWork.Workers[i].HeroSpec.UniqueName, HeroMasteryType.Alchemy);
                }

                // Add result item
                if (response.ResultProduct != null)
                {
                    GameInstance.Instance.PlayerData.InventoryData.AddMiscItem(response.ResultProduct.BaseItemIndex, response.ResultProduct.StackCount);
                }

                this.CompleteLaborParty(alchemyWork);
                this.alchemyWorkList.RemoveAll(x => x.InstanceID == alchemyWork.InstanceID);

                // Pay if necessary
                if (response.UseGem > 0)
                {
                    AccountProcedure.Pay(CostType.Gem, response.UseGem);
                }

                if (callback != null) callback();
            });
    }

    public void CancelWork(AlchemyLabor work, CallbackDelegate callback)
    {
        // Cancelling sends the same request type as completing, carrying only the work's instance
        // id.
        CompleteAlchemyProductionRequestInfo request = new CompleteAlchemyProductionRequestInfo();
        request.WorkInstanceID = work.InstanceID;

        GameInstance.Instance.Network.Alchemy.CancelProduction(request,
            (AlchemyProductInfo response) =>
            {
                AlchemyLabor alchemyWork = this.alchemyWorkList.Find(x => x.InstanceID == work.InstanceID);
                // Unlike completion, cancelling gives no mastery points or product and pays no
                // gems.
                for (int i = 0; i < alchemyWork.Workers.Count; i++)
                {
                    alchemyWork.Workers[i].ActionType.ClearActionType(HeroActionType.Alchemy);
                    alchemyWork.Workers[i].OwnerPartyID = 0;
                }

                this.CompleteLaborParty(alchemyWork);
                this.alchemyWorkList.RemoveAll(x => x.InstanceID == alchemyWork.InstanceID);

                MenuItemNewIconControlProcedure.RemoveWork(alchemyWork.InstanceID);

                if (callback != null) callback();
            });
    }

    public static void BoostWork()
    {
        AlchemyDataManager dataManager = GameInstance.Instance.PlayerData.AlchemyDataManager;
        dataManager.BoostAllWork();
    }

    private void BoostAllWork()
    {
        for (int i = 0; i < this.alchemyWorkList.Count; i++)
        {
            AlchemyLabor work = this.alchemyWorkList[i];
            BoostAlchemyProductionRequestInfo request = new BoostAlchemyProductionRequestInfo();
            request.WorkInstanceID = work.InstanceID;

            GameInstance.Instance.Network.Alchemy.BoostProduction(request,
                (AlchemyProductInfo response) =>
                {
                    // a boost takes 30 seconds off the work
                    work.FinishTime = work.FinishTime.AddSeconds(-30);

                    GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.SpeedUp, 1);

                    MenuItemNewIconControlProcedure.BoostWork(work.InstanceID, work.FinishTime);

                    // The boost time list is used as two slots. Each successful boost moves slot 1
                    // into slot 0 and puts now in slot 1, and IsBoostable reads only slot 0. With
                    // three works listed, three callbacks each shift it once.
                    var boostList = GameInstance.Instance.PlayerData.AccountData.BoostTimeController[BoostWorkType.Alchemy];
                    boostList[0] = boostList[1];
                    boostList[1] = TimeManager.Now();
                });
        }
    }

    private IEnumerator AddLaborParty(AlchemyLabor work)
    {
        // An iterator body: a null work throws when the coroutine first runs, not when
        // AddLaborParty is called.
        if (work == null) throw new System.InvalidOperationException("[AddLaborParty-Alchemy] Wrong work.");

        if (work.Workers.Count == 0)
            yield break;

        HeroLaborEventParty alchemyParty = GameInstance.Instance.PlayerData.AccountData.AlchemyParty;
        // The first work to arrive creates the party with its workers at the alchemy level and
        // starts it working; later works add their heroes to it.
        if (alchemyParty == null)
        {
            LevelData lvData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Alchemy);
            alchemyParty = new HeroLaborEventParty(work.Workers, HeroLaborEventType.AlchemyItem, lvData);
            GameInstance.Instance.PlayerData.AccountData.AlchemyParty = alchemyParty;

            yield return GameInstance.Instance.ActorController.StartCoroutine(alchemyParty.StartWorking());
        }
        else
        {
            yield return GameInstance.Instance.ActorController.StartCoroutine(alchemyParty.AddHeroesToParty(work.Workers));
        }
    }

    private void CompleteLaborParty(AlchemyLabor work)
    {
        // Unlike AddLaborParty, this runs at once, and a work with workers but no party is an
        // error.
        if (work == null) throw new System.InvalidOperationException("[CompleteLaborParty-Alchemy] Wrong work.");

        if (work.Workers.Count == 0)
            return;

        HeroLaborEventParty alchemyParty = GameInstance.Instance.PlayerData.AccountData.AlchemyParty;
        if (alchemyParty == null) throw new System.InvalidOperationException("[CompleteLaborParty-Alchemy] Wrong AlchemyParty.");

        alchemyParty.RemoveHeroesFromParty(work.Workers);

        // Dropping the emptied party lets the next AddLaborParty build a new one.
        if (alchemyParty.Party.Count == 0)
        {
            GameInstance.Instance.PlayerData.AccountData.AlchemyParty = null;
        }
    }

    private IEnumerator InitializeLaborParty(List<AlchemyLabor> workList)
    {
        foreach (AlchemyLabor work in workList)
        {
            // Each work waits for the previous one to finish, so only the first can create the
            // party.
            yield return GameInstance.Instance.ActorController.StartCoroutine(this.AddLaborParty(work));
        }
    }

    public AlchemyLabor[] GetAllWorkList()
    {
        // A new array, so callers can reorder it without touching the list; the works themselves
        // are shared.
        return this.alchemyWorkList.ToArray();
    }

    public static bool IsBoostable()
    {
        var boostList = GameInstance.Instance.PlayerData.AccountData.BoostTimeController[BoostWorkType.Alchemy];

        // Example: slot 0 later than now gives false; equal to or earlier than now gives true.
        if (boostList[0] > TimeManager.Now())
        {
            return false;
        }
        return true;
    }

    public delegate void CallbackDelegate();
}
