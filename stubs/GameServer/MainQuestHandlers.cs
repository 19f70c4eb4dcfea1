// Stand-in for the game server: the main quest (/mainquest/...): the quests of PubRequestSpec_Main in turn, each
// started, counted, completed for its reward (and the exploration regions or the floor it opens), failed or cancelled,
// and the NPC dialogs shown during the current one.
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
    public partial class ServerAccount
    {
        public UTCDateTime MainQuestStartTime;
    }

    public partial class Server
    {
        // A quest has up to five NPC dialogs (NpcDescType1..5), as MainQuestDataManager.
        private const int MainQuestDialogCount = 5;
        private long lastMainQuestInstanceID;

        private void RegisterMainQuestHandlers()
        {
            // The quest due (the account's current one, the spec's first at the start) is started: it costs its RequireGold.
            handlers["/mainquest/start"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                MainQuestInfo quest = MainQuest(account);
                var start = request.Read<StartMainQuestInfo>();
                MainQuestSpec spec = MainQuestSpecs.FirstOrDefault(s => s.Id == start.QuestIndex);
                if (spec == null)
                    throw new Refusal(ServerFailureType.NotExistQuest);
                if (quest.ClearedQuests.Contains(spec.Id))
                    throw new Refusal(ServerFailureType.AlreadyCleared);
                if (spec.Id != quest.CurrentQuestIndex)
                    throw new Refusal(ServerFailureType.PriorQuestNotCleared);
                if (quest.CurrentInstanceID != 0)
                    throw new Refusal(ServerFailureType.InvalidOperation, "a main quest is running");
                if (start.QuestType != spec.RequestType || start.QuestRunningTime != spec.RunningTime)
                    throw new Refusal(ServerFailureType.InvalidOperation, "not the quest of the spec");
                if (spec.AppearType == PubRequestAppearType.ReachStage && !account.Info.ClearedScenarioDungeonStageNames.Contains(spec.RequestLevel))
                    throw new Refusal(ServerFailureType.NotYet, "stage " + spec.RequestLevel + " not cleared");
                if (account.Info.gold < spec.RequireGold)
                    throw new Refusal(ServerFailureType.NotEnoughGold);

                account.Info.gold -= spec.RequireGold;
                quest.CurrentInstanceID = ++lastMainQuestInstanceID;
                quest.CurrentProgress = 0;
                account.MainQuestStartTime = UTCDateTime.Now;
                return new StartMainQuestResultInfo { InstanceID = quest.CurrentInstanceID };
            };

            // The running quest's progress as the client counts it; with none running only 0 (a reset) is taken.
            handlers["/mainquest/updatecount"] = request =>
            {
                MainQuestInfo quest = MainQuest(request.RequireAccount());
                long progress = request.Read<long>();
                if (progress < 0 || progress > int.MaxValue || (quest.CurrentInstanceID == 0 && progress != 0))
                    throw new Refusal(ServerFailureType.InvalidOperation, "no such progress");
                quest.CurrentProgress = (int)progress;
                return null;
            };

            handlers["/mainquest/complete"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                MainQuestInfo quest = MainQuest(account);
                MainQuestSpec spec = RunningMainQuest(request, quest);
                CheckMainQuestDone(account, spec, quest.CurrentProgress);

                var result = new ClearMainQuestResultInfo
                {
                    RewardMoneys = new Dictionary<CostType, int>
                    {
                        { CostType.Gold, spec.DefaultRewardGold }, { CostType.Gem, spec.DefaultRewardGem },
                        { CostType.Stamina, spec.DefaultRewardStamina }, { CostType.Mileage, spec.DefaultRewardHonorPoint },
                    },
                    RewardItems = new List<ItemInfo>(),
                };
                foreach (var money in result.RewardMoneys.Where(m => m.Value > 0))
                    GiveMoney(account, MoneyOf(money.Key).Value, money.Value);
                if (spec.DropSetType == MainQuestDropsetType.Hero && !CommonCalculator.IsEmptyOrNoneString(spec.DropHero))
                {
                    result.RewardHero = NewHero(account, spec.DropHero);
                    account.Info.HeroInventory[result.RewardHero.InstanceID.ToString()] = result.RewardHero;
                }
                else if (spec.DropSetType == MainQuestDropsetType.Item)
                {
                    int[] items = { spec.DropItemID1, spec.DropItemID2, spec.DropItemID3, spec.DropItemID4, spec.DropItemID5 };
                    int[] counts = { spec.DropItemCount1, spec.DropItemCount2, spec.DropItemCount3, spec.DropItemCount4, spec.DropItemCount5 };
                    for (int i = 0; i < items.Length; ++i)
                        if (items[i] != ItemGenBaseSpec.InvalidIndex && counts[i] > 0)
                            result.RewardItems.Add(GiveItem(account, items[i], counts[i]));
                }
                // The exploration regions up to the one the quest opens, as StageClearInfoManager.OpenNewRegion.
                if (spec.OpenContentType == MainQuestOpenContentType.Exploration)
                    for (int region = 1; region <= Convert.ToInt32(spec.OpenContentValue); ++region)
                        if (!account.Info.UnlockedExplorationRegions.Contains(region))
                            account.Info.UnlockedExplorationRegions.Add(region);
                // The floor the quest opens, at Lv.1 above the others, as MainQuestCompleteProcedure builds it from NewFloorInfo.
                if (spec.OpenContentType == MainQuestOpenContentType.Floor)
                {
                    var type = spec.OpenContentValue == "AlchemyRoom" ? LevelType.Alchemy : (LevelType)Enum.Parse(typeof(LevelType), spec.OpenContentValue);
                    var level = new LevelInfo { InstanceID = ++lastLevelID, SpecName = CommonCalculator.GetLevelSpecNameFromInnLevelType(type), floor = account.Info.LevelInventory.Count + 1, Level = 1 };
                    account.Info.LevelInventory[level.InstanceID.ToString()] = level;
                    result.NewFloorInfo = new KeyValuePair<long, int>(level.InstanceID, level.floor);
                }

                quest.ClearedQuests.Add(spec.Id);
                quest.CurrentQuestIndex = spec.Id + 1;
                quest.CurrentInstanceID = 0;
                quest.CurrentProgress = 0;
                return result;
            };

            // The running quest ends unfinished (its time ran out); its gold is not given back.
            handlers["/mainquest/fail"] = request =>
            {
                MainQuestInfo quest = MainQuest(request.RequireAccount());
                RunningMainQuest(request, quest);
                quest.CurrentInstanceID = 0;
                quest.CurrentProgress = 0;
                return null;
            };

            // The running quest is given up: its RequireGold comes back (the result's Gold).
            handlers["/mainquest/cancel"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                MainQuestInfo quest = MainQuest(account);
                MainQuestSpec spec = RunningMainQuest(request, quest);
                account.Info.gold += spec.RequireGold;
                quest.CurrentInstanceID = 0;
                quest.CurrentProgress = 0;
                return new ClearMainQuestResultInfo
                {
                    RewardMoneys = new Dictionary<CostType, int> { { CostType.Gold, spec.RequireGold }, { CostType.Gem, 0 }, { CostType.Stamina, 0 }, { CostType.Mileage, 0 } },
                    RewardItems = new List<ItemInfo>(),
                };
            };

            handlers["/mainquest/getdialogstatus"] = request => new MainQuestDialogStatusInfo { DialogStatus = Dialogs(MainQuest(request.RequireAccount())) };

            // A dialog once shown stays shown until the status is cleared (a new quest).
            handlers["/mainquest/updatedialogstatus"] = request =>
            {
                MainQuestInfo quest = MainQuest(request.RequireAccount());
                bool[] shown = request.Read<MainQuestDialogStatusInfo>().DialogStatus;
                bool[] current = Dialogs(quest);
                if (shown == null || shown.Length != MainQuestDialogCount || current.Where((s, i) => s && !shown[i]).Any())
                    throw new Refusal(ServerFailureType.InvalidOperation, "no such dialog status");
                quest.DialogShown = (bool[])shown.Clone();
                return new MainQuestDialogStatusInfo { DialogStatus = Dialogs(quest) };
            };

            handlers["/mainquest/cleardialogstatus"] = request =>
            {
                MainQuestInfo quest = MainQuest(request.RequireAccount());
                quest.DialogShown = new bool[MainQuestDialogCount];
                return new MainQuestDialogStatusInfo { DialogStatus = Dialogs(quest) };
            };
        }

        private static List<MainQuestSpec> MainQuestSpecs
        {
            get { return MailAndQuestSpecs.All<MainQuestSpec>("PubRequestSpec_Main"); }
        }

        // The account's main quest; before its first one the quest due is the spec's first.
        private static MainQuestInfo MainQuest(ServerAccount account)
        {
            MainQuestInfo quest = account.Info.MainQuestInfo;
            if (quest.ClearedQuests == null)
                quest.ClearedQuests = new List<int>();
            if (quest.CurrentQuestIndex == 0 && quest.ClearedQuests.Count == 0)
                quest.CurrentQuestIndex = FirstMainQuest();
            return quest;
        }

        private static int FirstMainQuest()
        {
            return MainQuestSpecs.Select(s => s.Id).DefaultIfEmpty(0).Min();
        }

        private static bool[] Dialogs(MainQuestInfo quest)
        {
            var shown = new bool[MainQuestDialogCount];
            if (quest.DialogShown != null)
                Array.Copy(quest.DialogShown, shown, Math.Min(shown.Length, quest.DialogShown.Length));
            return shown;
        }

        // The spec of the running quest the request names by its instance ID.
        private static MainQuestSpec RunningMainQuest(Request request, MainQuestInfo quest)
        {
            long instanceID = request.Read<ClearMainQuestInfo>().InstanceID;
            if (quest.CurrentInstanceID == 0 || instanceID != quest.CurrentInstanceID)
                throw new Refusal(ServerFailureType.InvalidOperation, "no such running main quest");
            MainQuestSpec spec = MainQuestSpecs.FirstOrDefault(s => s.Id == quest.CurrentQuestIndex);
            if (spec == null)
                throw new Refusal(ServerFailureType.NotExistQuest);
            return spec;
        }

        // As PubRequestDataManager.CheckRequestCompleted: the items held, the progress or the level reached.
        private static void CheckMainQuestDone(ServerAccount account, MainQuestSpec spec, int progress)
        {
            switch (spec.RequestType)
            {
                case PubRequestType.Collecting:
                    var collecting = MailAndQuestSpecs.All<PubCollectingRequestSpec>("PubRequestSpec_TypeCollecting").FirstOrDefault(s => s.UniqueID == spec.RequestTypeCollecting);
                    if (collecting == null)
                        throw new Refusal(ServerFailureType.NoSpec);
                    int[] items = { collecting.ItemID_01, collecting.ItemID_02, collecting.ItemID_03, collecting.ItemID_04, collecting.ItemID_05 };
                    int[] counts = { collecting.Num_01, collecting.Num_02, collecting.Num_03, collecting.Num_04, collecting.Num_05 };
                    for (int i = 0; i < items.Length; ++i)
                        if (items[i] != ItemGenBaseSpec.InvalidIndex && MiscItemCount(account, items[i]) < counts[i])
                            throw new Refusal(ServerFailureType.NotEnoughMaterial);
                    return;
                case PubRequestType.Playing:
                    var playing = MailAndQuestSpecs.All<PubPlayingRequestSpec>("PubRequestSpec_TypePlaying").FirstOrDefault(s => s.UniqueID == spec.RequestTypePlaying);
                    if (playing == null)
                        throw new Refusal(ServerFailureType.NoSpec);
                    if (progress < playing.ClearConditionNum)
                        throw new Refusal(ServerFailureType.NotEnoughValue);
                    return;
                default:
                    PubActingRequestSpec acting = spec.RequestType == PubRequestType.Acting
                        ? MailAndQuestSpecs.All<PubActingRequestSpec>("PubRequestSpec_TypeActing").FirstOrDefault(s => s.UniqueID == spec.RequestTypeActing)
                        : MailAndQuestSpecs.All<PubQuestItemRequestSpec>("PubRequestSpec_TypeQuestItem").FirstOrDefault(s => s.UniqueID == spec.RequestTypeQuestItem);
                    if (acting == null)
                        throw new Refusal(ServerFailureType.NoSpec);
                    int reached = progress;
                    if (acting.MissionType == PubRareRequestMissionType.MY_TEAM_LEVEL_RISING)
                    {
                        var type = (LevelType)Enum.Parse(typeof(LevelType), acting.MissionTarget);
                        var names = MailAndQuestSpecs.All<LevelActorSpec>("LevelActorSpec_Data").Where(s => s.Type == type).Select(s => s.UniqueName);
                        reached = account.Info.LevelInventory.Values.Where(l => names.Contains(l.SpecName)).Select(l => l.Level).DefaultIfEmpty(0).Max();
                    }
                    if (reached < acting.ClearConditionNum)
                        throw new Refusal(ServerFailureType.NotEnoughValue);
                    return;
            }
        }
    }
}
