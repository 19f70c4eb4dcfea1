/*
 * Tracks quest progress for achievements, daily missions and weekly missions. Each kind has its
 * own counter dictionary keyed by mission type and its own list of cleared quest ids.
 * LoadFromServer fills this state, and SetMissionValue and AddMissionCount update the counters.
 * Each update runs CheckCanClear, which compares counters with spec clear values and moves newly
 * reached quests into a pending can-clear set written to a per-user JSON file. Daily state resets
 * lazily when an access finds the daily boundary passed, while weekly state resets through a timed
 * event that asks the server for the new weekly list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using gartaVel.Engine.Log;
using gartaVel.Engine.Serialize;
using gartaVel.Engine.Time;

public class MissionManager
{
    /// <summary>
    /// Moment after which the next daily access wipes daily counters and clears; recomputed on load
    /// and on each daily reset.
    /// </summary>
    private UTCDateTime NextDailyMissionUpdateTime;
    /// <summary>
    /// All-time counters read by achievements; the daily and weekly counterparts below are kept in
    /// parallel and reset on their own schedules.
    /// </summary>
    private Dictionary<QuestSpec.MissionTypes, int> MissionStates = new Dictionary<QuestSpec.MissionTypes, int>();
    private Dictionary<QuestSpec.MissionTypes, int> DailyMissionStates = new Dictionary<QuestSpec.MissionTypes, int>();
    private Dictionary<QuestSpec.MissionTypes, int> WeeklyMissionStates = new Dictionary<QuestSpec.MissionTypes, int>();
    private List<int> AchievementClearList = new List<int>();
    private List<int> DailyMissionClearList = new List<int>();
    private List<int> WeeklyMissionClearList = new List<int>();

    /// <summary>
    /// Quests whose clear value is reached but which are not yet cleared, saved to disk so the
    /// pending state survives a restart; LastSavedTime lets a later load drop entries from an
    /// earlier day or week.
    /// </summary>
    private class CanClearLocalSaveInfo
    {
        public UTCDateTime LastSavedTime;
        public List<int> Achievements = new List<int>();
        public List<int> DailyMissions = new List<int>();
        public List<int> WeeklyMissions = new List<int>();
    }
    CanClearLocalSaveInfo CanClearInfo = new CanClearLocalSaveInfo();

    public List<int> DailyMissionList { get; private set; }
    public List<int> WeeklyMissionList { get; private set; }


    public long QuestScore { get; private set; }

    /// <summary>
    /// Adds into the existing dictionaries and lists, so it expects a fresh instance:
    /// Dictionary.Add throws on a repeated mission type, and Enum.Parse throws on a key string that
    /// names no MissionTypes member.
    /// </summary>
    public void LoadFromServer(AccountInfo info)
    {
        QuestScore = info.QuestScore;

        // achievement
        AchievementClearList.AddRange(info.AchievementClearList);
        foreach (var pair in info.MissionStates)
        {
            MissionStates.Add((QuestSpec.MissionTypes)Enum.Parse(typeof(QuestSpec.MissionTypes), pair.Key), pair.Value);
        }

        // daily
        var spec = GameInstance.Instance.QuestSpecManager.GetAllDailyMissionSpecs();
        // The daily list holds every daily spec id from the spec manager, whereas the weekly list
        // below comes from the server.
        DailyMissionList = new List<int>();
        for (var i = 0; i < spec.Length; i++)
        {
            DailyMissionList.Add(spec[i].Id);
        }
        DailyMissionClearList.AddRange(info.DailyMissionClearList);
        foreach (var pair in info.DailyMissionStates)
        {
            DailyMissionStates.Add((QuestSpec.MissionTypes)Enum.Parse(typeof(QuestSpec.MissionTypes), pair.Key), pair.Value);
        }
        NextDailyMissionUpdateTime = CommonCalculator.NextDailyMissionStartTime(TimeManager.Now());

        // weekly
        WeeklyMissionList = info.WeeklyMissionList;
        WeeklyMissionClearList.AddRange(info.WeeklyMissionClearList);
        foreach (var pair in info.WeeklyMissionStates)
        {
            WeeklyMissionStates.Add((QuestSpec.MissionTypes)Enum.Parse(typeof(QuestSpec.MissionTypes), pair.Key), pair.Value);
        }
        SetWeeklyMissionStateResetRequestTimer();
    }

    /// <summary>
    /// Runs on the server response: replaces the weekly quest ids, wipes weekly counters, clears
    /// and pending weekly entries, then arms the timer again for the following week.
    /// </summary>
    private void ResetWeeklyMissionState(NewWeeklyMissionStateInfo info)
    {
        WeeklyMissionList.Clear();
        WeeklyMissionList.AddRange(info.WeeklyMissionList);
        WeeklyMissionClearList.Clear();
        WeeklyMissionStates.Clear();
        CanClearInfo.WeeklyMissions.Clear();
        CheckNoMoreCanClear();

        SetWeeklyMissionStateResetRequestTimer();
    }

    private void SetWeeklyMissionStateResetRequestTimer()
    {
        // The event fires one second after the next weekly start time, so it falls after the
        // boundary rather than on it.
        var resetPoint = CommonCalculator.NextWeeklyMissionStartTime(TimeManager.Now()).AddSeconds(1);
        GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(resetPoint, () =>
        {
            GameInstance.Instance.Network.Quest.ResetWeeklyMission(new CallbackDelegate<NewWeeklyMissionStateInfo>((response) =>
            {
                ResetWeeklyMissionState(response);
            }));
        });
    }

    /// <summary>
    /// Only in-memory daily state is cleared; the file keeps its daily entries until the next
    /// rewrite or until LoadCanClearInfoFromLocalData drops them by date.
    /// </summary>
    private void ResetDailyMissionState()
    {
        DailyMissionClearList.Clear();
        DailyMissionStates.Clear();
        CanClearInfo.DailyMissions.Clear();
        CheckNoMoreCanClear();

        var now = TimeManager.Now();
        NextDailyMissionUpdateTime = CommonCalculator.NextDailyMissionStartTime(now);
    }
    
    /// <summary>
    /// SetMissionValue, AddMissionCount and the daily branches of IsCleared and GetCurrentValue
    /// call this first, so they work on the current day; a call after NextDailyMissionUpdateTime
    /// clears daily state and moves the mark to the following daily start.
    /// </summary>
    private void CheckDayChange()
    {
        if (NextDailyMissionUpdateTime < TimeManager.Now())
        {
            ResetDailyMissionState();
        }
    }

    /// <summary>
    /// Overwrites rather than adds. Once an ACSPCHECK entry exists, a new ACSPCHECK value replaces
    /// it only when larger, while other types always overwrite; example: stored ACSPCHECK 5 and
    /// value 3 leave the all-time counter at 5.
    /// </summary>
    public void SetMissionValue(QuestSpec.MissionTypes missionType, int value)
    {
        CheckDayChange();

        if (MissionStates.ContainsKey(QuestSpec.MissionTypes.ACSPCHECK))
        {
            // The indexer is reached only for ACSPCHECK, whose key the outer check has just
            // confirmed, so no missing-key lookup happens here.
            if (missionType != QuestSpec.MissionTypes.ACSPCHECK || MissionStates[missionType] < value)
            {
                MissionStates[missionType] = value;
                DailyMissionStates[missionType] = value;
                WeeklyMissionStates[missionType] = value;

            }

        }
        else
        {
            MissionStates[missionType] = value;
            DailyMissionStates[missionType] = value;
            WeeklyMissionStates[missionType] = value;
        }


        // Daily and weekly counters take the value whatever the guard above decided, so only the
        // all-time counter keeps a higher ACSPCHECK value.
        DailyMissionStates[missionType] = value;
        WeeklyMissionStates[missionType] = value;

        CheckCanClear();
    }

    /// <summary>
    /// In all three dictionaries a missing entry starts at count and an existing one grows by
    /// count; example: all-time 4, daily absent and count 2 give all-time 6 and daily 2.
    /// </summary>
    public void AddMissionCount(QuestSpec.MissionTypes missionType, int count)
    {
        // dict에 아무것도 없으면 add
        // 있으면 더함
        int val = 0;
        if (MissionStates.TryGetValue(missionType, out val))
        {
            MissionStates[missionType] = val + count;
        }
        else
        {
            MissionStates[missionType] = count;
        }

        // The daily reset has to come before the daily increment so the count lands in the new day
        // instead of being wiped; the all-time counter above is untouched by the reset.
        CheckDayChange();

        if (DailyMissionStates.TryGetValue(missionType, out val))
        {
            DailyMissionStates[missionType] = val + count;
        }
        else
        {
            DailyMissionStates[missionType] = count;
        }

        if (WeeklyMissionStates.TryGetValue(missionType, out val))
        {
            WeeklyMissionStates[missionType] = val + count;
        }
        else
        {
            WeeklyMissionStates[missionType] = count;
        }

        CheckCanClear();
    }

    public bool IsCleared(int questId)
    {
        return IsCleared(GameInstance.Instance.QuestSpecManager.GetSpecById(questId));
    }

    /// <summary>
    /// Quest types other than the three handled throw NotImplementedException, as in
    /// GetCurrentValue, ClearQuest and HasCanClearQuest.
    /// </summary>
    public bool IsCleared(QuestSpec spec)
    {
        switch (spec.Type)
        {
            case QuestSpec.Types.ACHIEVEMENT:
                return AchievementClearList.Contains(spec.Id);
            case QuestSpec.Types.DAILY:
                CheckDayChange();
                return DailyMissionClearList.Contains(spec.Id);
            case QuestSpec.Types.WEEKLY:
                return WeeklyMissionClearList.Contains(spec.Id);
            default:
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Returns zero when the mission type has no entry in the matching dictionary, since
    /// TryGetValue sets the out value to default on a miss.
    /// </summary>
    public int GetCurrentValue(QuestSpec spec)
    {
        var currentValue = 0;

        switch (spec.Type)
        {
            case QuestSpec.Types.ACHIEVEMENT:
                MissionStates.TryGetValue(spec.MissionType, out currentValue);
                break;
            case QuestSpec.Types.DAILY:
                CheckDayChange();
                DailyMissionStates.TryGetValue(spec.MissionType, out currentValue);
                break;
            case QuestSpec.Types.WEEKLY:
                WeeklyMissionStates.TryGetValue(spec.MissionType, out currentValue);
                break;
            default:
                throw new NotImplementedException();
        }

        return currentValue;
    }

    /// <summary>
    /// Does not check the counter or whether the id is already cleared, so calling it twice adds
    /// the id and the score twice.
    /// </summary>
    public void ClearQuest(QuestSpec spec)
    {
        switch (spec.Type)
        {
            case QuestSpec.Types.ACHIEVEMENT:
                AchievementClearList.Add(spec.Id);
                // This removal is not written to disk here; LoadCanClearInfoFromLocalData strips
                // cleared ids when the file is read back.
                CanClearInfo.Achievements.Remove(spec.Id);

                var achieveType = spec.MissionType;
                // The counter becomes what RemainMissionCountAfterClear leaves, and the indexer
                // throws if this type has no counter. CheckCanClear then runs because an
                // achievement whose PriorQuestId is this one may now qualify.
                MissionStates[achieveType] = CommonCalculator.RemainMissionCountAfterClear(achieveType, MissionStates[achieveType]);
                CheckCanClear();
                break;
            case QuestSpec.Types.DAILY:
                DailyMissionClearList.Add(spec.Id);
                CanClearInfo.DailyMissions.Remove(spec.Id);

                // The daily clear counts toward CLEAR_DAILY missions, and AddMissionCount already
                // runs CheckCanClear, so no separate call is needed.
                AddMissionCount(QuestSpec.MissionTypes.CLEAR_DAILY, 1);
                break;
            case QuestSpec.Types.WEEKLY:
                WeeklyMissionClearList.Add(spec.Id);
                CanClearInfo.WeeklyMissions.Remove(spec.Id);
                
                AddMissionCount(QuestSpec.MissionTypes.CLEAR_WEEKLY, 1);
                break;
            default:
                throw new NotImplementedException();
        }

        QuestScore += spec.AchievePoint;
        CheckNoMoreCanClear();

        GameInstance.Instance.PlayerData.MailBox.UpdateNow();
    }

    /// <summary>
    /// Quests already cleared or already pending are skipped, so each raises its message and
    /// NewQuestStorage entry once per pending period. The file is rewritten only when something new
    /// became pending.
    /// </summary>
    public void CheckCanClear()
    {
        var someNewMission = false;

        var spManager= GameInstance.Instance.QuestSpecManager;

        // 업적
        var all = spManager.GetAllAchievementSpecs();

        var clearList = AchievementClearList; // cleared
        var canclearList = CanClearInfo.Achievements; // can_clear

        for (int i = 0; i < all.Length; i++)
        {
            QuestSpec spec = all[i];
            if (clearList.Contains(spec.Id) || canclearList.Contains(spec.Id)) // it has reached
            {
                continue;
            }

            // A PriorQuestId of -1 means no prerequisite; an achievement with PriorQuestId 12 is
            // not checked until 12 is in AchievementClearList, even if its counter is high enough.
            var conditionCleared = (spec.PriorQuestId == -1 || AchievementClearList.Contains(spec.PriorQuestId));
            if (conditionCleared)
            {
                if (GetCurrentValue(spec) >= spec.ClearValue) // just reached now
                {
                    someNewMission = true;
                    UiSysMsgQuestClear.CreateAndPushMessage(spec);
                    GameInstance.Instance.PlayerData.LocalStorage.NewQuestStorage.Add(spec.Id);
                    canclearList.Add(spec.Id);
                }
            }
        }

        // 일일
        var daily = DailyMissionList;
        clearList = DailyMissionClearList;
        canclearList = CanClearInfo.DailyMissions;
        for (int i = 0; i < daily.Count; i++)
        {
            var missionId = daily[i];
            if (clearList.Contains(missionId) || canclearList.Contains(missionId))
            {
                continue;
            }

            var mission = spManager.GetSpecById(missionId);
            // GetCurrentValue runs CheckDayChange for daily specs, so a day boundary crossed here
            // clears daily state before the comparison.
            if (GetCurrentValue(mission) >= mission.ClearValue)
            {
                someNewMission = true;
                UiSysMsgQuestClear.CreateAndPushMessage(mission);
                GameInstance.Instance.PlayerData.LocalStorage.NewQuestStorage.Add(mission.Id);
                canclearList.Add(missionId);
            }
        }

        // 주간
        var weekly = WeeklyMissionList;
        clearList = WeeklyMissionClearList;
        canclearList = CanClearInfo.WeeklyMissions;
        for (int i = 0; i < weekly.Count; i++)
        {
            var missionId = weekly[i];
            if (clearList.Contains(missionId) || canclearList.Contains(missionId))
            {
                continue;
            }

            var mission = spManager.GetSpecById(missionId);
            if (GetCurrentValue(mission) >= mission.ClearValue)
            {
                someNewMission = true;
                UiSysMsgQuestClear.CreateAndPushMessage(mission);
                GameInstance.Instance.PlayerData.LocalStorage.NewQuestStorage.Add(mission.Id);
                canclearList.Add(missionId);
            }
        }

        if (someNewMission)
        {
            RewriteCanClearInfo();
        }
    }

    private void CheckNoMoreCanClear()
    {
    }

    /// <summary>
    /// Reads only the pending set and does not run CheckDayChange, so a daily entry from an earlier
    /// day still counts until another call resets the day.
    /// </summary>
    public bool HasCanClearQuest(QuestSpec.Types questType)
    {
        switch (questType)
        {
            case QuestSpec.Types.ACHIEVEMENT:
                return CanClearInfo.Achievements.Count > 0;
            case QuestSpec.Types.DAILY:
                return CanClearInfo.DailyMissions.Count > 0;
            case QuestSpec.Types.WEEKLY:
                return CanClearInfo.WeeklyMissions.Count > 0;
            default:
                throw new NotImplementedException();
        }
    }

    private static string CanClearInfoSavePath
    {
        get
        {
            // One file per user id under Unity's persistent data path, so accounts on one device
            // keep separate pending sets.
            return string.Format(UnityEngine.Application.persistentDataPath + "/can_clear_{0}.dat", GameInstance.Instance.PlayerData.AccountData.UserID);
        }
    }

    /// <summary>
    /// Needs LoadFromServer to have filled the cleared lists first, since it subtracts them.
    /// Replaces the whole CanClearInfo object; with no file the in-memory set is kept.
    /// </summary>
    public void LoadCanClearInfoFromLocalData()
    {
        if (File.Exists(CanClearInfoSavePath))
        {
            using (var opener = File.OpenRead(CanClearInfoSavePath))
            {
                CanClearInfo = JsonSerializer.Deserialize<CanClearLocalSaveInfo>(opener);
            }

            var now = TimeManager.Now();
            // If a daily start has passed since the file was saved, its daily entries belong to an
            // old day and are dropped; weekly entries follow the same rule with the weekly start.
            if (CommonCalculator.NextDailyMissionStartTime(CanClearInfo.LastSavedTime) <= now)
            {
                CanClearInfo.DailyMissions.Clear();
            }
            if (CommonCalculator.NextWeeklyMissionStartTime(CanClearInfo.LastSavedTime) <= now)
            {
                CanClearInfo.WeeklyMissions.Clear();
            }

            AchievementClearList.ForEach(x => CanClearInfo.Achievements.Remove(x));
            DailyMissionClearList.ForEach(x => CanClearInfo.DailyMissions.Remove(x));
            WeeklyMissionClearList.ForEach(x => CanClearInfo.WeeklyMissions.Remove(x));

        }
    }

    /// <summary>
    /// Overwrites the whole file with the full pending set, stamping the current time as
    /// LastSavedTime.
    /// </summary>
    private void RewriteCanClearInfo()
    {
        CanClearInfo.LastSavedTime = TimeManager.Now();

        string serializedText = JsonSerializer.Serialize(CanClearInfo);

        using (var writer = new StreamWriter(CanClearInfoSavePath, false, Encoding.UTF8))
        {
            writer.Write(serializedText);
        }
    }


    /// <summary>
    /// 2016-08-25 특정 퀘스트 타입의 내 진행상황을 서버로부터 받아 MissionState 갱신시킴
    /// </summary>
    public void GetMissionStatesFromServer(QuestSpec.Types type, System.Action action)
    {
        // The matching dictionary is replaced by the server's object only when the response
        // arrives, and action, if not null, runs after that. Quest types not listed do nothing and
        // never call action.
        switch (type)
        {
            case QuestSpec.Types.ACHIEVEMENT:
                // update achieve
                GameInstance.Instance.Network.Quest.UpdateAchievementStatus(
                    new CallbackDelegate<Dictionary<QuestSpec.MissionTypes, int>>((response) =>
                    {
                        MissionStates = response;
                        if (action != null)
                            action();
                    }));
                break;
            case QuestSpec.Types.WEEKLY:
                GameInstance.Instance.Network.Quest.UpdateWeeklyStatus(
                    new CallbackDelegate<Dictionary<QuestSpec.MissionTypes, int>>((response) =>
                    {
                        WeeklyMissionStates = response;
                        if (action != null)
                            action();
                    }));
                break;
            case QuestSpec.Types.DAILY:
                GameInstance.Instance.Network.Quest.UpdateDailyStatus(
                    new CallbackDelegate<Dictionary<QuestSpec.MissionTypes, int>>((response) =>
                    {
                        DailyMissionStates = response;
                        if (action != null)
                            action();
                    }));
                break;
        }
    }

    /// <summary>
    /// Clears the pending sets in memory only; the file keeps its entries until the next
    /// RewriteCanClearInfo.
    /// </summary>
    public void ClearCanClearListForTutorial()
    {
        CanClearInfo.Achievements.Clear();
        CanClearInfo.DailyMissions.Clear();
        CanClearInfo.WeeklyMissions.Clear();
    }
}
