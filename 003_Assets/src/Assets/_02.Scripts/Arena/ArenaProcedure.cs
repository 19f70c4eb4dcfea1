/*
 * Runs the client side of an arena match for both the regular and the honor arena, choosing the
 * network client by the isHonorArena flag. EnterArenaProcess works as a retry loop: it refills
 * tickets or enters the current season through the server, then calls itself with the refreshed
 * status until it can begin the battle. When the server accepts the begin request, the enemy party
 * gets new IDs and both parties go to StartBattleDungeon, which uses up any help item and starts
 * the dungeon coroutine. EndBattle reports the outcome. ShowResultPopup turns per-hero analysis
 * maps and status changes into the result popup.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.Contents.PVP.PvPIndividual;
using Inn.Network.API.Definitions.PacketInfo;
using static Inn.Network.API.Definitions.Spec.QuestSpec;
using Inn.Network.API.Definitions.Spec.PubRareRequestMissionConfigSpec;
using Inn.Network.API.Definitions.Spec.RaidSpec;
using Inn.Network.API.Definitions.Status;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Common;
using Inn.Network.API.Definitions.ItemGen;
using UnityEngine;

namespace Assets._02.Scripts.Arena
{
public class ArenaProcedure
{
    /// <summary>
    /// Returns true only when the status has a non-empty season ID that differs from the current
    /// season and IsCalculated is false. Example: with current "S2", an uncalculated "S1" gives
    /// true. A calculated "S1", "S2" itself, a null status or an empty ID all give false.
    /// </summary>
    public static bool NeedCalculate(ArenaStatusInfo arenaStatus)
    {
        string currentID = ArenaSeasonTimeProcedure.GetCurrentSeasonID();
        if (arenaStatus == null ||
            string.IsNullOrEmpty(arenaStatus.SeasonID) ||
            ((currentID != arenaStatus.SeasonID && arenaStatus.IsCalculated) || arenaStatus.SeasonID == currentID))
        {
            return false;
        }
        
        return true;
    }

    public static void EnterArenaProcess(
        ArenaStatusInfo arenaStatus,
        ArenaPlayerInfo playerInfo,
        bool useGem,
        ItemInstance item,
        bool isHonorArena,
        ArenaPlayerInfo enemy)
    {
       
        // During maintenance no request is sent; a notice appears, and its callback closes the
        // whole window stack.
        if (ArenaSeasonTimeProcedure.IsMaintenanceTime())
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_PvP_NotOpened, delegate
            {
              
                MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
                
            });
            return;
        }
        
        string currentID = ArenaSeasonTimeProcedure.GetCurrentSeasonID();
        
        // With no tickets left, the refill flow runs first. If it completes, this method starts
        // again with the status the refill returned, so both the ticket and the season checks run
        // again.
        if (arenaStatus.Ticket < 1)
        {
            ArenaTicketRefill(arenaStatus, isHonorArena,  (ArenaStatusInfo newStatus)=>
            {
                EnterArenaProcess(newStatus, playerInfo, useGem, item, isHonorArena, enemy);
            });
        }
        else if (arenaStatus.SeasonID != currentID)
        {
            // 입장!
            if (isHonorArena)
            {
                // A status from another season leads to Enter and then a Status fetch, and the
                // method recurses with that fresh status.
                GameInstance.Instance.Network.HonorArena.Enter(delegate()
                {
                    GameInstance.Instance.Network.HonorArena.Status((ArenaStatusInfo newStatus) =>
                    {
                        EnterArenaProcess(newStatus, playerInfo, useGem, item, isHonorArena,  enemy);
                    });
                });
            }
            else
            {
                GameInstance.Instance.Network.Arena.Enter(delegate()
                {
                    GameInstance.Instance.Network.Arena.Status((ArenaStatusInfo newStatus) =>
                    {
                        EnterArenaProcess(newStatus, playerInfo, useGem, item, isHonorArena, enemy);
                    });
                });
            }
        }
        else
        {
            // Only the instance IDs of playerInfo.Party are sent as the dungeon party, with
            // PartyInfo alongside.
            var party = playerInfo.Party;

            if (isHonorArena)
            {
                var client = GameInstance.Instance.Network.HonorArena;
                // Unlike the regular arena request below, the honor request names the chosen
                // opponent through MatchingTargetUser. With no help item, HelpItemUniqueIndex
                // carries ItemGenBaseSpec.InvalidIndex.
                var data = new HonorArenaBeginRequestInfo
                {
                    DungeonPartyInfo = party.Select(r => r.InstanceID).ToArray(),
                    UseGem = useGem,
                    PartyInfo = playerInfo.PartyInfo,
                    HelpItemUniqueIndex = item == null ? ItemGenBaseSpec.InvalidIndex : item.BaseItemIndex,
                    MatchingTargetUser = enemy,                
                };
                
                client.BeginBattle(data, delegate(ArenaPlayerInfo enemyInfo)
                {
                    if (useGem)
                    {
                        // The 500 CT_CR gem cost is deducted on the client only inside the success
                        // callback, so a rejected begin charges nothing locally.
                        AccountProcedure.Pay(CostType.CT_CR, 500);
                    }

                    // The enemy party and each enemy hero get fresh IDs from
                    // ClientConstants.GenerateTempID. For each hero, the HeroList slot holding the
                    // old ID is pointed at the new one, so slots and Party entries stay matched.
                    // For example, a slot holding 9001 ends up holding the temp ID given to that
                    // hero.
                    enemyInfo.PartyInfo.InstanceID = ClientConstants.GenerateTempID();

                    for (var j = 0; j < enemyInfo.Party.Length; j++)
                    {
                        var heroInfo = enemyInfo.Party[j];
                        // The old ID has to be read before it is overwritten, because it is the
                        // only link from this hero to its HeroList slot.
                        var previousInstanceID = heroInfo.InstanceID;
                        var key = enemyInfo.PartyInfo.HeroList.FirstOrDefault(x => x.Value == previousInstanceID).Key;
                        heroInfo.InstanceID = ClientConstants.GenerateTempID();
                        enemyInfo.PartyInfo.HeroList[key] = heroInfo.InstanceID;
                    }
                    
                    if (isHonorArena)
                    {
                        StartBattleDungeon(playerInfo, enemyInfo, item, true);
                    }
                    else
                    {
                        StartBattleDungeon(playerInfo, enemyInfo, item, false);
                    }
                }, delegate(ServerFailureType failureType)
                {
                    // A missing ticket shows its own notice and returns FO_RESCUE. Any other
                    // failure shows the failure type after "Unknown: " and returns FO_DISMISS.
                    if (failureType == ServerFailureType.SFT_NOT_ENOUGH_TICKET)
                    {
                        UiWinSimpleNotification.CreateA1(ConstString.UI_NotEnoughArenaTicket);
                        return FailoverActions.FO_RESCUE;
                    }

                    UiWinSimpleNotification.CreateA1("Unknown: " + failureType.ToString());
                    return FailoverActions.FO_DISMISS;
                });
            }
            else
            {
                var client = GameInstance.Instance.Network.Arena;
                var data = new ArenaBeginRequestInfo
                {
                    DungeonPartyInfo = party.Select(r => r.InstanceID).ToArray(),
                    UseGem = useGem,
                    PartyInfo = playerInfo.PartyInfo,
                    HelpItemUniqueIndex = item == null ? ItemGenBaseSpec.InvalidIndex : item.BaseItemIndex,
                };

                client.BeginBattle(data, delegate(ArenaPlayerInfo enemyInfo)
                {
                    if (useGem)
                    {
                        AccountProcedure.Pay(CostType.CT_CR, 500);
                    }

                    enemyInfo.PartyInfo.InstanceID = ClientConstants.GenerateTempID();

                    for (var j = 0; j < enemyInfo.Party.Length; j++)
                    {
                        var heroInfo = enemyInfo.Party[j];
                        var previousInstanceID = heroInfo.InstanceID;
                        var key = enemyInfo.PartyInfo.HeroList.FirstOrDefault(x => x.Value == previousInstanceID).Key;
                        heroInfo.InstanceID = ClientConstants.GenerateTempID();
                        enemyInfo.PartyInfo.HeroList[key] = heroInfo.InstanceID;
                    }
                    
                    if (isHonorArena)
                    {
                        StartBattleDungeon(playerInfo, enemyInfo, item, true);
                    }
                    else
                    {
                        StartBattleDungeon(playerInfo, enemyInfo, item, false);
                    }

                    var playerStatus = GameInstance.Instance.PlayerData;
                    // Only the regular arena path adds 1 to the arena play-count request mission,
                    // after the battle dungeon has been started.
                    playerStatus.MissionManager.AddMissionCount(MissionTypes.REQUEST_MISSION_ARENA_PLAY_COUNT, 1);
                }, 
                delegate(ServerFailureType failureType)
                {
                    if (failureType == ServerFailureType.SFT_NOT_ENOUGH_TICKET)
                    {
                        UiWinSimpleNotification.CreateA1(ConstString.UI_NotEnoughArenaTicket);
                        return FailoverActions.FO_RESCUE;
                    }

                    UiWinSimpleNotification.CreateA1("Unknown: " + failureType.ToString());
                    return FailoverActions.FO_DISMISS;
                });
            }
        }
    }

    public static void StartBattleDungeon(
        ArenaPlayerInfo playerInfo,
        ArenaPlayerInfo enemyInfo,
        ItemInstance item,
        bool autoBattle)
    {
        // Stays null when no help item is used, and the dungeon coroutine then receives null.
        ItemGenBaseSpec helpItemSpec = null;
        
        
        // Shows a loading popup with no timer. Its condition lambda reads IsStageReady on the same
        // arena dungeon controller that builds the stage below.
        WinPopUp2C1.CreateC1WithoutTimer(
          ConstString.UI_Pvp_EnterPvpRoom,
          ConstString.UI_Pvp_StageLoading_Msg,
          ConstString.UI_Pvp_StageLoading_Msg,
          () => (GameInstance.Instance.ArenaBattleDungeonController.IsStageReady)   // 조건
        );

        var bottomMenu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
        bottomMenu.HideBottomMenu();
        // One copy of the help item leaves the local inventory, and use-help-item quest progress
        // advances for "Dungeon", before the dungeon is built.
        if (item != null)
        {
            helpItemSpec = item.BaseSpec;

            GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem(helpItemSpec.UniqueIndex, 1);
            MainQuestProcedure.UpdateQuestProgress(PubRareRequestMissionType.PRRMT_USE_HELPITEM, "Dungeon");
        }

        // The coroutine runs on the controller itself. EnterArenaProcess passes true as autoBattle
        // for honor arena battles and false for regular ones.
        GameInstance.Instance.ArenaBattleDungeonController.StartCoroutine(GameInstance.Instance.ArenaBattleDungeonController.CreateDungeonAndAssignHeroes(playerInfo, enemyInfo, helpItemSpec, autoBattle));
    }

    /// <summary>
    /// Reports the result to the honor or the regular arena service; callback, if not null, runs
    /// after the server replies.
    /// </summary>
    public static void EndBattle(bool isVictory, bool isHonorArena, CallbackDelegate callback)
    {
        if (isHonorArena)
        {
            GameInstance.Instance.Network.HonorArena.EndBattle(isVictory, delegate
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }
        else
        {
            GameInstance.Instance.Network.Arena.EndBattle(isVictory, delegate
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }
    }

    public static void ShowResultPopup(
        bool isVictory,
        ArenaPlayerInfo playerInfo,
        ArenaPlayerInfo enemyInfo,
        Dictionary<long, int> playerAnalysisMap,
        Dictionary<long, int> enemyAnalysisMap, 
        ArenaStatusInfo newStatus,
        ArenaRankerShortProfile prevRival,
        ArenaRankerShortProfile lastRival,
        bool isHonorArena)
    {
        // Each side's sum is clamped to at least 1, so the ratio division below never divides by
        // zero. Example: values 300 and 100 give a sum of 400 and ratios of 0.75 and 0.25. An
        // empty map sums to 0, is clamped to 1, and every ratio is 0.
        var playerAnalysisSumValue = Math.Max(playerAnalysisMap.Sum(r => r.Value), 1);
        var enemyAnalysisSumValue = Math.Max(enemyAnalysisMap.Sum(r => r.Value), 1);

        // Enemy heroes are built fresh from their HeroInfo with myHero false, while player heroes
        // below are looked up by instance ID in the local HeroManager. A hero missing from its map
        // gets value 0.
        var enemyAnalysisinfo = enemyInfo.Party
            .Select(r =>
            {
                int resultValue = 0;
                enemyAnalysisMap.TryGetValue(r.InstanceID, out resultValue);

                return new ArenaBattleAnalysisInfo
                {
                    Hero = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataFromHeroInfo(r, false),
                    ResultRatio = (float)resultValue / (float)enemyAnalysisSumValue,
                    ResultValue = resultValue
                };
            })
            .ToArray();

        var playerAnalysisInfo = playerInfo.Party
            .Select(r =>
            {
                int resultValue = 0;
                playerAnalysisMap.TryGetValue(r.InstanceID, out resultValue);

                return new ArenaBattleAnalysisInfo
                {
                    Hero = GameInstance.Instance.PlayerData.HeroManager.FindById(r.InstanceID),
                    ResultRatio = (float)resultValue / (float)playerAnalysisSumValue,
                    ResultValue = resultValue,
                };
            })
            .ToArray();

        // A previous rank of -1 leaves rankDelta at 0 while PrevRank still gets -1. Otherwise the
        // change is new minus old; for example, rank 10 to 7 gives -3. ScoreDelta is likewise the
        // new score minus the old.
        long rankDelta = 0;
        if (playerInfo.Rank != -1)
        {
            rankDelta = newStatus.Rank - playerInfo.Rank;
        }

        // Both branches build the same result data; only the popup type differs.
        if (isHonorArena)
        {
            UiWinPopupHonorArenaResult.Create(
                new ArenaBattleResultInfo()
                {
                    CurrentRank = newStatus.Rank,
                    CurrentScore = newStatus.Score,
                    IsVictory = isVictory,
                    PrevRank = playerInfo.Rank,
                    ScoreDelta = newStatus.Score - playerInfo.Score,
                    RankDelta = rankDelta,
                    EnemyBattleAnalysis = enemyAnalysisinfo,
                    MyBattleAnalysis = playerAnalysisInfo,
                }, newStatus, playerInfo, enemyInfo, prevRival, lastRival);
        }
        else
        {
            UiWinPopupArenaResult.Create(
                new ArenaBattleResultInfo()
                {
                    CurrentRank = newStatus.Rank,
                    CurrentScore = newStatus.Score,
                    IsVictory = isVictory,
                    PrevRank = playerInfo.Rank,
                    ScoreDelta = newStatus.Score - playerInfo.Score,
                    RankDelta = rankDelta,
                    EnemyBattleAnalysis = enemyAnalysisinfo,
                    MyBattleAnalysis = playerAnalysisInfo,
                }, newStatus, playerInfo, enemyInfo, prevRival, lastRival);
        }
    }

    /// <summary>
    /// Adds CurHP only for heroes whose actor exists and is alive. Null entries, missing actors and
    /// dead heroes add nothing, and an empty array gives 0.
    /// </summary>
    public static int GetCurrentHPSum(HeroData[] heroList)
    {
        var sum = 0;
        for (var j = 0; j < heroList.Length; j++)
        {
            if (heroList[j] != null && heroList[j].Actor != null && heroList[j].Actor.AmIAlive)
            {
                sum += heroList[j].Parameters.CurHP;
            }
        }

        return sum;
    }

    /// <summary>
    /// A refill is offered only below five tickets, through a 500-gem confirmation. On the server's
    /// reply, 500 CT_CR is paid locally and a completion notice is shown, and action gets the
    /// refreshed status from that notice's callback. At five or more tickets only an unavailable
    /// notice appears and action does not run.
    /// </summary>
    static void ArenaTicketRefill(ArenaStatusInfo currentStatus, bool isHonorArena, Action<ArenaStatusInfo> action)
    {
        if (currentStatus.Ticket < 5)
        {
            UiWinSimpleConfirmUseGem.Create(500, ConstString.UI_RefillArenaTicket,
                delegate
                {
                    if (isHonorArena)
                    {
                        GameInstance.Instance.Network.HonorArena.RefillHonorArenaTicket(
                            delegate(ArenaStatusInfo status)
                            {
                                AccountProcedure.Pay(CostType.CT_CR, 500);

                                UiWinSimpleNotification.CreateA1(ConstString.UI_CompleteRefillArenaTicket, delegate
                                {
                                    if (action != null)
                                    {
                                        action(status);
                                    }
                                });
                            });
                    }
                    else
                    {
                        GameInstance.Instance.Network.Arena.RefillArenaTicket(
                            delegate(ArenaStatusInfo status)
                            {
                                AccountProcedure.Pay(CostType.CT_CR, 500);

                                UiWinSimpleNotification.CreateA1(ConstString.UI_CompleteRefillArenaTicket, delegate
                                {
                                    if (action != null)
                                    {
                                        action(status);
                                    }
                                });
                            });
                    }
                });
        }
        else
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_UnavailableRefillArenaTicket);
        }
    }
}
}
