// Stand-in for the game server: heroes (/hero/...) and the training room (/trainingroom/...).
using System;
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class Server
    {
        private const int MaxHeroReinforceLevel = 5;

        private void RegisterHeroHandlers()
        {
            // The player has seen the notice of a hero's hiring.
            handlers["/hero/hirenoticheck"] = request =>
            {
                FindHero(request.RequireAccount(), request.Read<HireNotiCheckInfo>().HeroID).IsHiredNotiSeen = true;
                return null;
            };

            // Training: the room's level gives the scarecrows, the cost and the time; the exp comes at completion.
            handlers["/trainingroom/starttraining"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var start = request.Read<TrainingRoomStartTrainingRequestInfo>();
                HeroInfo hero = IdleHeroes(account, new[] { start.HeroId })[0];
                int level = FindRoom(account, LevelType.TrainingRoom).Level;
                TrainingRoomSpec spec = HeroItemSpecs.TrainingRooms.Value.FirstOrDefault(x => x.TrainingRoomLevel == level);
                if (spec == null)
                    throw new Refusal(ServerFailureType.TrainingRoom_NoSpecForSuchLevel);
                if (start.SacreCrowIndex < 0 || start.SacreCrowIndex >= spec.MaxTraineeCount || account.Info.TrainingRoomInfo.ContainsKey(start.SacreCrowIndex))
                    throw new Refusal(ServerFailureType.TrainingRoom_BusyScareCrow);
                if (account.Info.stamina < spec.RequireStamina)
                    throw new Refusal(ServerFailureType.NotEnoughStamina);
                PayGold(account, spec.RequireGold);
                account.Info.stamina -= spec.RequireStamina;
                var training = new HeroTrainingInfo
                {
                    ScareCrowIndex = start.SacreCrowIndex,
                    TraineeId = hero.InstanceID,
                    TrainingRoomLevel = level,
                    StartTime = UTCDateTime.Now,
                    FinishTime = UTCDateTime.Now.AddSeconds(spec.RunningTimeSec),
                    UsedGold = spec.RequireGold,
                    UsedStamina = spec.RequireStamina,
                };
                account.Info.TrainingRoomInfo[training.ScareCrowIndex] = training;
                return training;
            };

            handlers["/trainingroom/canceltraining"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                HeroTrainingInfo training = FindTraining(account, request.Read<TrainingRoomCancelTrainingRequestInfo>().HeroId);
                account.Info.TrainingRoomInfo.Remove(training.ScareCrowIndex);
                return null;
            };

            // Done when its time has come, or sooner for the gems the client offers (at least the cost it has now).
            handlers["/trainingroom/completetraining"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var complete = request.Read<TrainingRoomCompleteTrainingRequestInfo>();
                HeroTrainingInfo training = FindTraining(account, complete.HeroId);
                PayFinishNow(account, complete.GemCost, WorkType.Training, training.StartTime, training.FinishTime);
                TrainingRoomSpec spec = HeroItemSpecs.TrainingRooms.Value.FirstOrDefault(x => x.TrainingRoomLevel == training.TrainingRoomLevel);
                account.Info.TrainingRoomInfo.Remove(training.ScareCrowIndex);
                GainHeroExp(FindHero(account, complete.HeroId), spec == null ? 0 : spec.TrainingExp);
                return null;
            };

            // Reinforce materials (misc items of ReinforceMaterial kind) add their main value as points; each
            // HeroReinforceSpec.RequireValue of points is a level, up to 5.
            handlers["/trainingroom/reinforce"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var reinforce = request.Read<TrainingRoomReinforceRequestInfo>();
                HeroInfo hero = FindHero(account, reinforce.HeroId);
                HeroSpec spec = SpecOf(hero);
                if (hero.ReinfoceLevel >= MaxHeroReinforceLevel)
                    throw new Refusal(ServerFailureType.Hero_AlreadyMaxAdvanceLevel);
                if (reinforce.Materials == null || reinforce.Materials.Count == 0)
                    throw new Refusal(ServerFailureType.TrainingRoom_NoSuchMaterialForReinforce);
                int point = hero.ReinfocePoint;
                foreach (var material in reinforce.Materials)
                {
                    ItemGenBaseSpec itemSpec = HeroItemSpecs.Item(material.Key);
                    if (itemSpec == null || itemSpec.ItemSubCategory != ItemSubCategory.ReinforceMaterial || material.Value <= 0)
                        throw new Refusal(ServerFailureType.TrainingRoom_NoSuchMaterialForReinforce);
                    point += (int)(itemSpec.MainValueBase * material.Value);
                }
                TakeMaterials(account, reinforce.Materials);
                int level = hero.ReinfoceLevel;
                while (level < MaxHeroReinforceLevel)
                {
                    HeroReinforceSpec next = HeroItemSpecs.HeroReinforces.Value.FirstOrDefault(x => x.HeroGrade == spec.Grade && x.ReinforceLv == level + 1);
                    if (next == null || point < next.RequireValue)
                        break;
                    point -= next.RequireValue;
                    level++;
                }
                hero.ReinfoceLevel = level;
                hero.ReinfocePoint = level >= MaxHeroReinforceLevel ? 0 : point;
                return new TrainingRoomReinforcePermitInfo { Level = hero.ReinfoceLevel, Point = hero.ReinfocePoint };
            };

            // A hero at its max level becomes the next evolution of its set, for HeroEvolutionSpec's gold and materials.
            handlers["/trainingroom/evolution"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                long heroID = request.Read<TrainingRoomEvolutionRequestInfo>().HeroId;
                HeroInfo hero = IdleHeroes(account, new[] { heroID })[0];
                HeroSpec spec = SpecOf(hero);
                HeroSpec evolved = HeroItemSpecs.Evolved(spec);
                if (evolved == null)
                    throw new Refusal(ServerFailureType.TrainingRoom_Evolution_MaxEvolutionLevel);
                if (hero.CurrentLevel < spec.MaxLevel)
                    throw new Refusal(ServerFailureType.TrainingRoom_Evolution_NotEnoughLevel);
                HeroEvolutionSpec cost = HeroItemSpecs.HeroEvolutions.Value.FirstOrDefault(x => x.HeroGrade == spec.Grade && x.HeroClassType == spec.HeroClassType && x.EvolutionLevel == spec.EvolutionLevel + 1);
                if (cost == null)
                    throw new Refusal(ServerFailureType.Hero_NoSuchEvolutionLevel);
                if (account.Info.gold < cost.GoldCost)
                    throw new Refusal(ServerFailureType.NotEnoughGold);
                TakeMaterials(account, Pairs(cost.Material1, cost.Quantity1, cost.Material2, cost.Quantity2, cost.Material3, cost.Quantity3, cost.Material4, cost.Quantity4, cost.Material5, cost.Quantity5));
                PayGold(account, cost.GoldCost);
                hero.UniqueName = evolved.UniqueName;
                hero.HeroSkill = SkillOf(evolved, hero.HeroSkill == null ? 1 : hero.HeroSkill.SkillLevel);
                return new TrainingRoomEvolutionPermitInfo { Hero = hero, MiscItemInventory = account.Info.MiscItemInventory.Values.ToList() };
            };

            // Another idle hero of the same evolution line is consumed for one skill level, for SkillLevelUpSpec's gold.
            handlers["/trainingroom/skillenhance"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var enhance = request.Read<TrainingRoomSkillEnhanceRequestInfo>();
                HeroInfo hero = FindHero(account, enhance.HeroId);
                HeroInfo consumed = IdleHeroes(account, new[] { enhance.ConsumedHeroId })[0];
                HeroSpec spec = SpecOf(hero);
                HeroSpec consumedSpec = SpecOf(consumed);
                if (consumed == hero || consumedSpec.SetID != spec.SetID || consumedSpec.Grade != spec.Grade)
                    throw new Refusal(ServerFailureType.TrainingRoom_SkillEnhance_NoMatchingHero);
                int level = (hero.HeroSkill == null ? 1 : hero.HeroSkill.SkillLevel) + 1;
                SkillLevelUpSpec cost = HeroItemSpecs.SkillLevelUps.Value.FirstOrDefault(x => x.HeroGrade == spec.Grade && x.SkillLevel == level);
                if (cost == null)
                    throw new Refusal(ServerFailureType.TrainingRoom_SkillEnhance_NoMoreLevel);
                PayGold(account, cost.GoldCost);
                RemoveHero(account, consumed);
                hero.HeroSkill = SkillOf(spec, level);
                return new TrainingRoomSkillEnhancePermitInfo { SkillInfo = hero.HeroSkill, Cost = cost.GoldCost };
            };
        }

        private static HeroTrainingInfo FindTraining(ServerAccount account, long heroID)
        {
            HeroTrainingInfo training = account.Info.TrainingRoomInfo.Values.FirstOrDefault(x => x.TraineeId == heroID);
            if (training == null)
                throw new Refusal(ServerFailureType.Hero_NotInTraining);
            return training;
        }

        /// <summary>A hero leaves the account: out of its parties (a party left empty goes) and its equipment with it.</summary>
        private static void RemoveHero(ServerAccount account, HeroInfo hero)
        {
            account.Info.HeroInventory.Remove(hero.InstanceID.ToString());
            foreach (PartyInfo party in account.Info.PartyInfo.Values.ToList())
            {
                foreach (int position in party.HeroList.Where(x => x.Value == hero.InstanceID).Select(x => x.Key).ToList())
                    party.HeroList.Remove(position);
                if (party.HeroList.Count == 0)
                    account.Info.PartyInfo.Remove(party.InstanceID);
            }
        }
    }
}
