// Stand-in for the game server: parties and formations (/party/..., /formation/...) and the bedroom (/bedroom/...).
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class Server
    {
        private void RegisterPartyAndBedroomHandlers()
        {
            handlers["/party/add"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var add = request.Read<PartyHeroInfo>();
                var party = new PartyInfo { InstanceID = account.NewInstanceID() };
                SetParty(account, party, add.FormationSpecIndex, add.HeroList);
                account.Info.PartyInfo[party.InstanceID] = party;
                return party;
            };

            handlers["/party/update"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var update = request.Read<PartyInfo>();
                PartyInfo party = FindParty(account, update.InstanceID);
                SetParty(account, party, update.FormationSpecIndex, update.HeroList);
                return party;
            };

            handlers["/party/remove"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                PartyInfo party = FindParty(account, request.Read<PartyInfo>().InstanceID);
                account.Info.PartyInfo.Remove(party.InstanceID);
                if (account.Info.RecentlyUsedFormationID == party.InstanceID)
                    account.Info.RecentlyUsedFormationID = 0;
                if (account.Info.RecentlyUsedFormationIDOnBasicArena == party.InstanceID)
                    account.Info.RecentlyUsedFormationIDOnBasicArena = 0;
                if (account.Info.RecentlyUsedFormationIDOnHonorArena == party.InstanceID)
                    account.Info.RecentlyUsedFormationIDOnHonorArena = 0;
                return party.InstanceID;
            };

            // The party last used for dungeons, the arena and the honor arena.
            handlers["/party/updaterecent"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                account.Info.RecentlyUsedFormationID = FindParty(account, request.Read<long>()).InstanceID;
                return null;
            };
            handlers["/party/updaterecentbasicarena"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                account.Info.RecentlyUsedFormationIDOnBasicArena = FindParty(account, request.Read<long>()).InstanceID;
                return null;
            };
            handlers["/party/updaterecenthonorarena"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                account.Info.RecentlyUsedFormationIDOnHonorArena = FindParty(account, request.Read<long>()).InstanceID;
                return null;
            };

            // An owned formation becomes the next level of it (FormationSpec UniqueID + 1), for that level's gold.
            handlers["/formation/levelup"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                int specID = request.Read<int>();
                FormationSpec current = FindFormation(account, specID);
                FormationSpec next = HeroItemSpecs.Formations.Value.FirstOrDefault(x => x.UniqueID == specID + 1 && x.Lv == current.Lv + 1);
                if (next == null)
                    throw new Refusal(ServerFailureType.InvalidLevel);
                PayGold(account, next.GoldCost);
                List<int> formations = account.Info.FormationInventory;
                formations[formations.IndexOf(specID)] = next.UniqueID;
                foreach (PartyInfo party in account.Info.PartyInfo.Values.Where(x => x.FormationSpecIndex == specID))
                    party.FormationSpecIndex = next.UniqueID;
                return next.GoldCost;
            };

            // A hero rests in a free bed for the bedroom's gold and time; completing it gives the bedroom buff.
            handlers["/bedroom/use"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var use = request.Read<UseBedRequestInfo>();
                HeroInfo hero = IdleHeroes(account, new[] { use.UsingHeroId })[0];
                BedroomBuffInfo buff;
                if (account.Info.BedroomBuffs.TryGetValue(hero.InstanceID, out buff) && buff.BuffFinishTime > UTCDateTime.Now)
                    throw new Refusal(ServerFailureType.Bedroom_AlreadyHasBuff);
                if (use.BedIndex < 0)
                    throw new Refusal(ServerFailureType.Bedroom_InvalidBed);
                if (account.Info.BedInfo.ContainsKey(use.BedIndex))
                    throw new Refusal(ServerFailureType.Bedroom_BusyBed);
                int level = FindRoom(account, LevelType.Bedroom).Level;
                BedroomSpec spec = HeroItemSpecs.Bedrooms.Value.FirstOrDefault(x => x.BedroomLevel == level);
                if (spec == null)
                    throw new Refusal(ServerFailureType.Bedroom_NoConstantSpecForSuchLevel);
                PayGold(account, spec.RequireGold);
                var bed = new UsingBedInfo
                {
                    BedLevel = level,
                    BedIndex = use.BedIndex,
                    UsingHeroId = hero.InstanceID,
                    UsedGold = spec.RequireGold,
                    StartTime = UTCDateTime.Now,
                    FinishTime = UTCDateTime.Now.AddSeconds(spec.RunningTimeSec),
                };
                account.Info.BedInfo[bed.BedIndex] = bed;
                return bed;
            };

            handlers["/bedroom/cancelusing"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                account.Info.BedInfo.Remove(FindBed(account, request.Read<CancelUsingBedRequestInfo>().BedIndex).BedIndex);
                return null;
            };

            handlers["/bedroom/completeusing"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var complete = request.Read<CompleteUsingBedRequestInfo>();
                UsingBedInfo bed = FindBed(account, complete.BedIndex);
                PayFinishNow(account, complete.GemCost, WorkType.Bedroom, bed.StartTime, bed.FinishTime);
                BedroomSpec spec = HeroItemSpecs.Bedrooms.Value.FirstOrDefault(x => x.BedroomLevel == bed.BedLevel);
                account.Info.BedInfo.Remove(bed.BedIndex);
                var buff = new BedroomBuffInfo
                {
                    BedLevel = bed.BedLevel,
                    UsingHeroId = bed.UsingHeroId,
                    BuffFinishTime = UTCDateTime.Now.AddSeconds(spec == null ? 0 : spec.MaintainTimeSec),
                };
                account.Info.BedroomBuffs[buff.UsingHeroId] = buff;
                return buff;
            };
        }

        private static PartyInfo FindParty(ServerAccount account, long instanceID)
        {
            PartyInfo party;
            if (!account.Info.PartyInfo.TryGetValue(instanceID, out party))
                throw new Refusal(ServerFailureType.PartyInfoInvalid, "no party " + instanceID);
            return party;
        }

        /// <summary>An owned formation's spec, refused as FormationNotFound.</summary>
        private static FormationSpec FindFormation(ServerAccount account, int specID)
        {
            FormationSpec spec = HeroItemSpecs.Formations.Value.FirstOrDefault(x => x.UniqueID == specID);
            if (spec == null || !account.Info.FormationInventory.Contains(specID))
                throw new Refusal(ServerFailureType.FormationNotFound, "no formation " + specID);
            return spec;
        }

        /// <summary>A party's formation and heroes: owned heroes, each once, on the formation's positions.</summary>
        private static void SetParty(ServerAccount account, PartyInfo party, int formationID, Dictionary<int, long> heroes)
        {
            FormationSpec formation = FindFormation(account, formationID);
            var positions = new[] { formation.PositionNumber1, formation.PositionNumber2, formation.PositionNumber3, formation.PositionNumber4, formation.PositionNumber5 };
            if (heroes == null || heroes.Count == 0 || heroes.Values.Distinct().Count() != heroes.Count
                || heroes.Keys.Any(x => x == 0 || !positions.Contains(x)))
                throw new Refusal(ServerFailureType.PartyInfoInvalid);
            foreach (long heroID in heroes.Values)
                FindHero(account, heroID);
            party.FormationSpecIndex = formationID;
            party.HeroList = new Dictionary<int, long>(heroes);
        }

        private static UsingBedInfo FindBed(ServerAccount account, int bedIndex)
        {
            UsingBedInfo bed;
            if (!account.Info.BedInfo.TryGetValue(bedIndex, out bed))
                throw new Refusal(ServerFailureType.Bedroom_NotUsingBed);
            return bed;
        }
    }
}
