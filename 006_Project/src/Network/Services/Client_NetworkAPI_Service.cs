/*
 * Groups server endpoints by game feature, one small class per feature, each turning a method call
 * into a request on a fixed path such as /arena/enter. Every class takes the RequestHelper from
 * the RawClient passed to its constructor. Each method forwards its argument as the request body
 * and its callback, typed with the expected response, to that helper. All calls except
 * TouchEvent's go through RequestWithLoading, so a loading indicator is raised and released around
 * them. Methods that accept a failover let callers override the helper's default failure handling
 * for that one call.
 */
using System.Collections.Generic;

using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;

namespace Inn.Client.Network.Services
{
    public class AdventQuest
    {
        /// <summary>
        /// Set once in the constructor from rawClient.RequestHelper; every method in the class
        /// sends through it.
        /// </summary>
        RawClientRequestHelper client;

        public AdventQuest(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        /// <summary>
        /// The parameterless callback means any reply payload is dropped by the helper's adapter,
        /// while CompleteAdventQuest's callback receives a CompleteAdventQuestResultInfo.
        /// </summary>
        public void StartAdventQuest(StartAdventQuestInfo requestInfo, CallbackDelegate callback)
        {
            client.RequestWithLoading("/adventquest/start", requestInfo, callback);
        }

        public void CompleteAdventQuest(CompleteAdventQuestInfo requestInfo, CallbackDelegate<CompleteAdventQuestResultInfo> callback)
        {
            client.RequestWithLoading("/adventquest/complete", requestInfo, callback);
        }
    }

    public class Advertisement
    {
        RawClientRequestHelper client;

        public Advertisement(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        /// <summary>
        /// trashnumber is sent as-is as the request body, and the callback receives the reply as an
        /// int.
        /// </summary>
        public void GetAdsRemainCount(int trashnumber, CallbackDelegate<int> callback)
        {
            client.RequestWithLoading("/ads/getcount", trashnumber, callback);
        }

        /// <summary>
        /// The bool rebirth is the whole body; the callback receives the reply as a
        /// List&lt;int&gt;.
        /// </summary>
        public void ConsumeAds(bool rebirth, CallbackDelegate<List<int>> callback)
        {
            client.RequestWithLoading("/ads/consume", rebirth, callback);
        }

        public void GachaAds(AdsRewardType type, CallbackDelegate<AdvertiseRewardInfo> callback)
        {
            client.RequestWithLoading("/ads/gacha", type, callback);
        }
    }

    public class Alchemy
    {
        RawClientRequestHelper client;

        public Alchemy(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void StartProduction(StartAlchemyProductionRequestInfo requestInfo, CallbackDelegate<AlchemyProductionInfo> callback)
        {
            client.RequestWithLoading("/alchemy/start", requestInfo, callback);
        }

        public void CompleteProduction(CompleteAlchemyProductionRequestInfo requestInfo, CallbackDelegate<AlchemyProductInfo> callback)
        {
            client.RequestWithLoading("/alchemy/complete", requestInfo, callback);
        }

        /// <summary>
        /// Shares CompleteAlchemyProductionRequestInfo with CompleteProduction and differs only in
        /// the path, so both calls carry the same body shape.
        /// </summary>
        public void CancelProduction(CompleteAlchemyProductionRequestInfo requestInfo, CallbackDelegate<AlchemyProductInfo> callback)
        {
            client.RequestWithLoading("/alchemy/cancel", requestInfo, callback);
        }

        public void BoostProduction(BoostAlchemyProductionRequestInfo requestInfo, CallbackDelegate<AlchemyProductInfo> callback)
        {
            client.RequestWithLoading("/alchemy/boost", requestInfo, callback);
        }
    }

    public class AppleReviewStatus
    {
        RawClientRequestHelper client;

        public AppleReviewStatus(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void GetAppleReviewStatus(CallbackDelegate<bool> callback)
        {
            // No request content is given, so the helper routes through its CallbackDelegate<outT>
            // overload and sends a null body.
            client.RequestWithLoading("/applereviewstatus/getstatus", callback);
        }
    }

    public class CompatibleVersion
    {
        RawClientRequestHelper client;

        public CompatibleVersion(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void GetVersionsInfo(CallbackDelegate<Dictionary<long, string>> callback)
        {
            // Same null-body path as above; the reply maps long keys to strings in a
            // Dictionary<long, string>.
            client.RequestWithLoading("/compatibleversion/getversionsinfo", callback);
        }
    }

    public class RetryDungeon
    {
        RawClientRequestHelper client;

        public RetryDungeon(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void Retry(CallbackDelegate<RetryDungeonInfo> callback)
        {
            client.RequestWithLoading("/retrydungeon/retry", callback);
        }
        /// <summary>
        /// A parameterless CallbackDelegate selects the non-generic overload, which sends a new
        /// object as the body, whereas Retry's typed callback sends null.
        /// </summary>
        public void Remove(CallbackDelegate callback)
        {
            client.RequestWithLoading("/retrydungeon/remove", callback);
        }
    }

    public class HonorArena
    {
        RawClientRequestHelper client;

        public HonorArena(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void Enter(CallbackDelegate callback)
        {
            client.RequestWithLoading("/honorarena/enter", callback);
        }
        public void CheckFreeRefreshCount(CallbackDelegate<HonorArenaFreeRefreshMatchingCountCheckInfo> callback)
        {
            client.RequestWithLoading("/honorarena/checkfreerefreshcount", callback);
        }
        /// <summary>
        /// Leaving failover as null does not disable failure handling: the helper's wrapper
        /// releases the indicator, then falls back to the default failover given to
        /// RawClientRequestHelper.
        /// </summary>
        public void RefreshMatching(CallbackDelegate<HonorArenaRefreshMatchingResultInfo> callback, FailoverDelegate failover = null)
        {
            client.RequestWithLoading("/honorarena/refreshmatching", callback, failover);
        }
        public void GetMatching(CallbackDelegate<HonorArenaMatchingCandidatesInfo> callback)
        {
            client.RequestWithLoading("/honorarena/getmatching", callback);
        }
        public void BeginBattle(HonorArenaBeginRequestInfo request, CallbackDelegate<ArenaPlayerInfo> callback, FailoverDelegate failover = null)
        {
            // The request object and an optional failover go through the four-argument generic
            // overload; the callback receives an ArenaPlayerInfo.
            client.RequestWithLoading("/honorarena/beginbattle", request, callback, failover);
        }
        public void EndBattle(bool isVictory, CallbackDelegate callback)
        {
            // isVictory alone is the request body; with a parameterless callback, any reply
            // payload is ignored.
            client.RequestWithLoading("/honorarena/endbattle", isVictory, callback);
        }
        public void Calculate(CallbackDelegate<HonorArenaSeasonRewardInfo> callback)
        {
            client.RequestWithLoading("/honorarena/calculate", callback);
        }
        public void Status(CallbackDelegate<ArenaStatusInfo> callback)
        {
            client.RequestWithLoading("/honorarena/status", callback);
        }
        public void SelectLeaderboard(long start, long end, CallbackDelegate<ArenaRankerShortProfile[]> callback)
        {
            // start and end are packed into an ArenaLeaderboardSelectRequestInfo; the explicit
            // type arguments pin the overload that takes content and a typed callback.
            client.RequestWithLoading<ArenaLeaderboardSelectRequestInfo, ArenaRankerShortProfile[]>
            ("/honorarena/selectleaderboard",
             new ArenaLeaderboardSelectRequestInfo
            {
                Start = start,
                End = end
            },
             callback);
        }

        public void RefillHonorArenaTicket(CallbackDelegate<ArenaStatusInfo> callback)
        {
            client.RequestWithLoading("/honorarena/refillticket", callback);
        }

        public void GetHonorArenaRankerOfTheLast5Weeks(CallbackDelegate<ArenaRankerShortProfile[]> callback)
        {
            client.RequestWithLoading("/honorarena/rankersof5weeks", callback);
        }

        public void GetHonorArenaRankerOfTheGradeListInfo(HeroGrade grade, CallbackDelegate<HonorArenaRankerListInfo> callback)
        {
            // The HeroGrade value itself is sent as the body rather than wrapped in a request
            // object.
            client.RequestWithLoading("/honorarena/rankersofthegrade", grade, callback);
        }

        public void GetHonorArenaRankerPartyInfo(int seasonIndex, CallbackDelegate<HonorArenaRankerPartyInfo> callback)
        {
            client.RequestWithLoading("/honorarena/rankerpartyoftheseason", seasonIndex, callback);
        }
        public void GetSuperGrandSlamUserProfile(CallbackDelegate<ArenaRankerShortProfile> callback)
        {
            // Explicit outT selects the content-less typed overload, so this request carries a
            // null body.
            client.RequestWithLoading<ArenaRankerShortProfile>("/honorarena/getsupergrandslammer", callback);
        }

        public void GetSuperGrandSlamPartyInfo(CallbackDelegate<HonorArenaSuperGrandSlamRankerParyInfo> callback, FailoverDelegate failover = null)
        {
            // As with RefreshMatching, a null failover here means the helper's default failover
            // handles errors.
            client.RequestWithLoading<HonorArenaSuperGrandSlamRankerParyInfo>("/honorarena/getsupergrandslamparty", callback, failover);
        }

        public void SetSuperGrandSlamRune(int runeIndex, CallbackDelegate callback)
        {
            // Explicit inT = int selects the overload with content and a parameterless callback.
            client.RequestWithLoading<int>("/honorarena/setsupergrandslamrune", runeIndex, callback);
        }

        public void GetSuperGrandSlamRune(CallbackDelegate<HonorArenaSuperGrandSlamRuneInfo> callback)
        {
            client.RequestWithLoading<HonorArenaSuperGrandSlamRuneInfo>("/honorarena/getsupergrandslamrune", callback);
        }

        public void SetWinnerMascotCharacter(string characterUniqueName, CallbackDelegate callback)
        {
            client.RequestWithLoading<string>("/honorarena/setwinnermascot", characterUniqueName, callback);
        }

        public void GetWinnerMascotCharacter(CallbackDelegate<HonorArenaWinnerMascotInfo> callback)
        {
            client.RequestWithLoading<HonorArenaWinnerMascotInfo>("/honorarena/getwinnermascot", callback);
        }

        public void GetPartyInfo(long userID, CallbackDelegate<ArenaPlayerInfo> callback)
        {
            // userID is the only body value; Arena.GetPartyInfo uses the same shape on its own
            // path.
            client.RequestWithLoading("/honorarena/getpartyinfo", userID, callback);
        }

    }

    /// <summary>
    /// Covers the /arena paths with methods parallel to HonorArena's; BeginBattle and Calculate use
    /// arena-specific request and reward types, while the rest share HonorArena's types.
    /// </summary>
    public class Arena
    {
        RawClientRequestHelper client;

        public Arena(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void Enter(CallbackDelegate callback)
        {
            client.RequestWithLoading("/arena/enter", callback);
        }
        public void BeginBattle(ArenaBeginRequestInfo request, CallbackDelegate<ArenaPlayerInfo> callback, FailoverDelegate failover = null)
        {
            client.RequestWithLoading("/arena/beginbattle", request, callback, failover);
        }
        public void EndBattle(bool isVictory, CallbackDelegate callback)
        {
            client.RequestWithLoading("/arena/endbattle", isVictory, callback);
        }
        public void Calculate(CallbackDelegate<ArenaSeasonRewardInfo> callback)
        {
            client.RequestWithLoading("/arena/calculate", callback);
        }
        public void Status(CallbackDelegate<ArenaStatusInfo> callback)
        {
            client.RequestWithLoading("/arena/status", callback);
        }
        public void SelectLeaderboard(long start, long end, CallbackDelegate<ArenaRankerShortProfile[]> callback)
        {
            client.RequestWithLoading<ArenaLeaderboardSelectRequestInfo, ArenaRankerShortProfile[]>
            ("/arena/selectleaderboard",
             new ArenaLeaderboardSelectRequestInfo
            {
                Start = start,
                End = end
            },
             callback);
        }

        public void RefillArenaTicket(CallbackDelegate<ArenaStatusInfo> callback)
        {
            // The explicit outT only fixes the response type; it resolves to the same overload
            // inference would pick.
            client.RequestWithLoading<ArenaStatusInfo>("/arena/refillticket", callback);
        }

        public void GetPartyInfo(long userID, CallbackDelegate<ArenaPlayerInfo> callback)
        {
            client.RequestWithLoading("/arena/getpartyinfo", userID, callback);
        }
    }

    /// <summary>
    /// Uses plain Request instead of RequestWithLoading, so no loading events fire, and since no
    /// failover is passed, null reaches the RawClient rather than the helper's default.
    /// </summary>
    public class TouchEvent
    {
        RawClientRequestHelper client;

        public TouchEvent(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void GetGold(CallbackDelegate<int> callback)
        {
            // Resolves to Request<outT> with a null body; the int reply goes straight to the
            // caller's callback.
            client.Request("/touchevent/getgold", callback);
        }

        public void GetGem(CallbackDelegate<int> callback)
        {
            client.Request("/touchevent/getgem", callback);
        }
    }

    public class CollectEvent
    {
        RawClientRequestHelper client;

        public CollectEvent(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void GetProduct(int request, CallbackDelegate callback)
        {
            // The int named request is sent as the body to /collectevent/getreward.
            client.RequestWithLoading("/collectevent/getreward", request, callback);
        }

        public void GetPropFromTavern(CallbackDelegate callback)
        {
            // Without content, this uses the non-generic callback overload, so the body is a new
            // object.
            client.RequestWithLoading("/collectevent/getitem", callback);
        }
    }

    /// <summary>
    /// Enter and Return each receive a permit-info reply, while Rebirth only signals completion
    /// through a parameterless callback.
    /// </summary>
    public class AdventDungeon
    {
        RawClientRequestHelper client;

        public AdventDungeon(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void Enter(AdventDungeonEnterInfo requestInfo, CallbackDelegate<AdventDungeonEnterPermitInfo> callback)
        {
            client.RequestWithLoading("/adventdungeon/enter", requestInfo, callback);
        }

        public void Return(AdventDungeonReturnInfo requestInfo, CallbackDelegate<AdventDungeonReturnPermitInfo> callback)
        {
            client.RequestWithLoading("/adventdungeon/return", requestInfo, callback);
        }

        public void Rebirth(AdventDungeonRebirthInfo requestInfo, CallbackDelegate callback)
        {
            client.RequestWithLoading("/adventdungeon/rebirth", requestInfo, callback);
        }
    }

    public class Formation
    {
        RawClientRequestHelper client;

        public Formation(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void LevelupFormation(int specID, CallbackDelegate<int> callback)
        {
            // specID is the body, and the reply is a single int handed to the callback.
            client.RequestWithLoading("/formation/levelup", specID, callback);
        }
    }
}
