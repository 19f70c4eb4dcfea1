/*
 * Keeps the account's training assignments keyed by scarecrow index and stages a visible show of
 * trainees in the training level. LoadFromServer fills the map from the account info and starts a
 * loop that, every 5 seconds, fills each empty line with a random training hero that has no actor.
 * Each TraineeData line spawns an enemy copy of the user as its target once, walks the trainee in,
 * and watches until cancelled or the actor's tactics change. StartNewTraining, CancelTraining and
 * CompleteTraining call the server and update the map and the hero's flags in the reply callback.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using gartaVel.Engine.Gacha;
using Inn.Base.Common;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public class TrainingDataManager
{
    /// <summary>
    /// A display line in the training room; Trainee being null marks the line as free for the
    /// rotation loop.
    /// </summary>
    public class TraineeData
    {
        public TraineeData(int lineIndex)
        {
            LineIndex = lineIndex;

            TrainingTarget = null;
            Trainee = null;
        }

        public int LineIndex { get; private set; }

        /// <summary>
        /// The target is spawned on the first Train for this line and kept for later trainees.
        /// </summary>
        public HeroData TrainingTarget { get; private set; }

        public void StartTraining(HeroData newTrainee)
        {
            if (newTrainee == null)
                return;

            this.Trainee = newTrainee;
            GameInstance.Instance.StartCoroutine(Train());
        }

        public void FinishTraining()
        {
            // Only sets a flag, which Train reads at its next check, so the trainee leaves on a
            // later frame.
            isCancelled = true;
        }

        public HeroData Trainee { get; private set; }

        private bool isCancelled = false;

        private IEnumerator Train()
        {
            // Reset first, so a FinishTraining for an earlier trainee does not stop this one.
            isCancelled = false;

            LevelData trainingRoom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Training);

            if (TrainingTarget == null)
            {
                HeroData fakeHero = GameInstance.Instance.PlayerData.HeroManager.CopyHeroDataWithActor(GameInstance.Instance.User, ClientConstants.GenerateTempID());
                yield return GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.PlayerData.HeroManager.WaitForActorCreationgDone(fakeHero));

                Transform fakeTargetPos = null;
                // Lines with index below 2 use enemy position 0 and the others position 1, so
                // trainee1 (0) and trainee2 (3) face different targets.
                if (LineIndex < 2)
                    fakeTargetPos = trainingRoom.LvRendering.BoxConnector.EnemyPositions[0].transform;
                else
                    fakeTargetPos = trainingRoom.LvRendering.BoxConnector.EnemyPositions[1].transform;

                trainingRoom.AddEnteringHeroFromPos(fakeHero, ActorFoeType.Enemy, "JustStay", fakeTargetPos.position, fakeTargetPos.eulerAngles, false);
                TrainingTarget = fakeHero;
            }

            // The trainee has no actor yet at this point, so clearing the field frees the line.
            if (isCancelled)
            {
                Trainee = null;
                yield break;
            }
            
            yield return GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.PlayerData.HeroManager.CreateActor(Trainee));

            // The actor exists but has not entered the room, so only the actor is removed.
            if (isCancelled)
            {
                HeroProcedure.RemoveHeroActorOnly(Trainee);
                Trainee = null;
                yield break;
            }

            trainingRoom.AddEnteringHeroFromDoor(Trainee, ActorFoeType.Ally, TrainingTacticsName, 0, false);

            while (true)
            {
                if (isCancelled)
                {
                    MakeTraineeLeave();
                    yield break;
                }

                // The line frees itself when the actor is gone or its tactics name is no longer
                // "Trainee", as after an interrupt.
                if (Trainee.Actor == null || Trainee.Actor.Tactics.TacticsName != TrainingTacticsName)
                {
                    Trainee = null;
                    yield break;
                }

                yield return null;
            }
        }

        void MakeTraineeLeave()
        {
            // The actor is sent away with an escape interrupt, and the line is freed at once
            // rather than when the actor has left.
            Trainee.Actor.Tactics.SetInterrupt(TacticsContext.InterruptFlagType.EscapeToSafePosition, "InnLeaving");
            Trainee = null;
        }
    }

    TraineeData trainee1 = new TraineeData(0);
    TraineeData trainee2 = new TraineeData(3);
    
    static string TrainingTacticsName = "Trainee";

    /// <summary>
    /// Keyed by scarecrow index; Dictionary.Add throws if the same index is loaded or added twice.
    /// </summary>
    Dictionary<int, HeroTrainingInfo> ScareCrowMap;

    public TrainingDataManager()
    {
    }

    public void LoadFromServer(AccountInfo info)
    {
        ScareCrowMap = new Dictionary<int, HeroTrainingInfo>();

        var it = info.TrainingRoomInfo.GetEnumerator();
        while (it.MoveNext())
        {
            var pair = it.Current;
            AddTraining(pair.Value);
        }

        GameInstance.Instance.StartCoroutine(TraineeRotationUpdator());
    }

    public TraineeData GetTrainee(int index)
    {
        // Any index other than 0 returns the second line.
        if (index == 0)
            return trainee1;

        return trainee2;
    }

    HeroData SelectRandomNewTraineeForShowing()
    {
        HeroDataManager registry = GameInstance.Instance.PlayerData.HeroManager;

        // Each candidate is added with weight 1, so the choice is uniform.
        GachaTable<HeroData> gacha = new GachaTable<HeroData>(GameInstance.Instance.RandomGenerator);

        var it = this.ScareCrowMap.GetEnumerator();
        while (it.MoveNext())
        {
            var pair = it.Current;

            HeroTrainingInfo training = pair.Value;

            HeroData hero = registry.FindById(training.TraineeId);

            // by ID: a refused dungeon entry's refresh makes the heroes' objects anew
            if (hero.InstanceID == trainee1.Trainee?.InstanceID || hero.InstanceID == trainee2.Trainee?.InstanceID)
                continue;

            // Heroes that already have an actor in some level are not picked.
            if (hero.Actor != null)
                continue;

            gacha.AddItem(hero, 1);
        }

        // Null when no hero qualifies; the rotation loop tries again after 5 seconds.
        if (gacha.IsEmpty)
            return null;

        return gacha.SelectRandomItem();
    }

    IEnumerator TraineeRotationUpdator()
    {
        while (true)
        {
            if (trainee1.Trainee == null)
            {
                // StartTraining sets Trainee before returning, so the second pick below skips this
                // hero by its ID.
                HeroData newTrainee = SelectRandomNewTraineeForShowing();
                if (newTrainee != null)
                    trainee1.StartTraining(newTrainee);
            }

            if (trainee2.Trainee == null)
            {
                HeroData newTrainee = SelectRandomNewTraineeForShowing();
                if (newTrainee != null)
                    trainee2.StartTraining(newTrainee);
            }

            yield return new WaitForSeconds(5f);
        }
    }

    void AddTraining(HeroTrainingInfo trainingInfo)
    {
        HeroData hero = GameInstance.Instance.PlayerData.HeroManager.FindById(trainingInfo.TraineeId);
        hero.ActionType.AddActionType(HeroActionType.InTraining);
        // The hero's owner party becomes the training level's instance ID; RemoveTraining sets it
        // back to 0.
        hero.OwnerPartyID = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Training).InstanceID;

        ScareCrowMap.Add(trainingInfo.ScareCrowIndex, trainingInfo);
        
        // A hero already shown elsewhere is sent off, which keeps it out of the display until its
        // actor is gone.
        if (hero.Actor != null)
            hero.Actor.Tactics.SetInterrupt(TacticsContext.InterruptFlagType.EscapeToSafePosition, "InnLeavingRun");
    }

    void RemoveTrainee(HeroData trainee)
    {
        // Only the line showing this hero is finished; a hero not on display needs nothing.
        if (trainee1 != null && trainee1.Trainee == trainee)
            trainee1.FinishTraining();

        else if (trainee2 != null && trainee2.Trainee == trainee)
            trainee2.FinishTraining();
    }

    void RemoveTraining(long traineeId)
    {
        // The map is keyed by scarecrow index, so finding the trainee takes a linear search of its
        // values.
        HeroTrainingInfo training = ScareCrowMap.Values.FirstOrDefault((HeroTrainingInfo training2) => { return training2.TraineeId == traineeId; });
        if (training != null)
        {
            HeroData hero = GameInstance.Instance.PlayerData.HeroManager.FindById(training.TraineeId);

            RemoveTrainee(hero);

            hero.ActionType.ClearActionType(HeroActionType.InTraining);
            hero.OwnerPartyID = 0;

            ScareCrowMap.Remove(training.ScareCrowIndex);
        }
    }

    public List<HeroTrainingInfo> GetTrainingInfoList()
    {
        return ScareCrowMap.Values.ToList();
    }

    public HeroTrainingInfo GetTrainingInfo(int scareCrowIndex)
    {
        HeroTrainingInfo info = null;
        // Returns null when no training uses that scarecrow.
        ScareCrowMap.TryGetValue(scareCrowIndex, out info);
        return info;
    }

    public void StartNewTraining(long traineeId, int scareCrowIndex, Action refreshUiCallback)
    {
        LevelData trainingRoom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Training);
        TrainingRoomSpec spec = GameInstance.Instance.TrainingRoomSpecManager.GetSpec(trainingRoom.Level);
        
        GameInstance.Instance.Network.TrainingRoom.StartTraining(traineeId, scareCrowIndex, delegate(HeroTrainingInfo result)
        {
            // Gold and stamina are charged with the amounts the server reports, then the training
            // is recorded.
            AccountProcedure.Pay(CostType.Gold, result.UsedGold);
            AccountProcedure.Pay(CostType.HeroStamina, result.UsedStamina);

            AddTraining(result);

            if (refreshUiCallback != null)
                refreshUiCallback();
        });
    }

    public void CancelTraining(long traineeId, Action refreshUiCallback)
    {
        GameInstance.Instance.Network.TrainingRoom.CancelTraining(traineeId, delegate()
        {
            RemoveTraining(traineeId);

            if (refreshUiCallback != null)
                refreshUiCallback();
        });
    }

    public void CompleteTraining(long traineeId, int gemCost, Action callback)
    {
        GameInstance.Instance.Network.TrainingRoom.CompleteTraining(traineeId, gemCost, delegate()
        {
            // The gem charge uses the cost passed in, not a value from the reply.
            AccountProcedure.Pay(CostType.Gem, gemCost);
            RemoveTraining(traineeId);

            PubRequestProcedure.UpdateCommissionProgress(PubRareRequestMissionType.Training, "Training");
            MainQuestProcedure.UpdateQuestProgress(PubRareRequestMissionType.Training, "Training");

            if (callback != null)
                callback();
        });
    }

    public int GetTrainingLineIndex(HeroData hero)
    {
        if (trainee1.Trainee == hero)
            return trainee1.LineIndex;

        if (trainee2.Trainee == hero)
            return trainee2.LineIndex;

        // A hero not on display gets 0, the same as trainee1's line.
        return 0;
    }

    public HeroData GetTrainingTarget(HeroData hero)
    {
        if (trainee1.Trainee == hero)
            return trainee1.TrainingTarget;

        if (trainee2.Trainee == hero)
            return trainee2.TrainingTarget;

        return null;
    }
}
