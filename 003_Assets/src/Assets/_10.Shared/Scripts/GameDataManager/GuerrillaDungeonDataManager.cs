/*
 * Keeps the server's guerrilla dungeon schedule, keyed by stage name, along with a snapshot of
 * which stages were open at the last refresh. Init fills the schedule from the account info on
 * login, and RefreshDungeonList fills it from a server request. Both go through RefreshList, which
 * recomputes the snapshot against the current time. The snapshot changes only on a refresh, while
 * isOpened and GetCloseTime read the schedule directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Inn.Network.API.Definitions.PacketInfo;

using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using gartaVel.Engine.Time;

public class GuerrillaDungeonDataManager
{
    private const int RefreshPeriodInSecond = 60;

    /// <summary>
    /// Stage names that were open at the last RefreshList call. The list is not updated as time
    /// passes.
    /// </summary>
    private List<string> OpenedStageList = new List<string>();
    public Dictionary<string, GuerrillaDungeonOpenInfo> GuerrillaDungeonOpenInfo;

    //접속 시 1회 실행
    public void Init(AccountInfo info)
    {
        if (this.GuerrillaDungeonOpenInfo == null)
        {
            this.GuerrillaDungeonOpenInfo = new Dictionary<string, GuerrillaDungeonOpenInfo>();
        }

        RefreshList(info.GuerrillaDungeonOpenInfo);
    }

    //최초한번. 나중에는 항상 호출되며 변경된것을 체크한다. 주기적으로 서버에서 정보를 가져옴
    public void RefreshDungeonList(Action callback)
    {
        GameInstance.Instance.Network.GuerrillaDungeon.Retrieve(
            (GuerrillaDungeonListInfo response) =>
            {
                RefreshList(response.List);

                if (callback != null)
                {
                    callback();
                }
            }
        );
    }

    //과거의 리스트와 원격에서 가져온 정보를 비교해서 변경된것을 체크함
    private void RefreshList(Dictionary<string, GuerrillaDungeonOpenInfo> newDic)
    {
        // A null dictionary keeps the previous schedule, but the open list is still recomputed
        // against the current time.
        if (newDic != null)
        {
            this.GuerrillaDungeonOpenInfo = newDic;
        }

        var newList = this.GenOpenedStages();

        var oldList = this.OpenedStageList;
        this.OpenedStageList = newList;

        List<string> closedList = GetClosedDungeon(oldList, newList);

        GenNewMarksForMenuItem(closedList, newList);
    }

    private List<string> GetClosedDungeon(List<string> oldList, List<string> newList)
    {
        List<string> closedList = new List<string>();

        // Collects names present now but absent before, that is, stages that have become open
        // since the last refresh.
        for (int i = 0; i < newList.Count; i++)
        {
            //새로운 리스트에는 있는데 과거의 리스트에는 없는 것들이 닫힌 것.
            if (!oldList.Contains(newList[i]))
            {
                closedList.Add(newList[i]);
            }
        }
        return closedList;
    }

    private void GenNewMarksForMenuItem(List<string> closedList, List<string> newList)
    {
    }

    /// <summary>
    /// 시간에 따라 오픈된 스테이지 목록
    /// </summary>
    /// <returns></returns>
    private List<string> GenOpenedStages()
    {
        // 열려있는 스테이지를 찾아냄.
        List<string> openedStages = new List<string>();

        foreach (var kv in this.GuerrillaDungeonOpenInfo)
        {
            GuerrillaDungeonOpenInfo info = kv.Value;

            // A stage is open from OpenTime up to, but not including, OpenTime plus
            // DurationInMinute. For example, a stage opening at 10:00 for 30 minutes counts as
            // open until 10:30, when it closes.
            UTCDateTime openTime = info.OpenTime;
            UTCDateTime closeTime = info.OpenTime.AddMinutes(info.DurationInMinute);
            UTCDateTime now = TimeManager.Now();

            if (openTime <= now && closeTime > now)
            {
                openedStages.Add(kv.Key);
            }
        }

        return openedStages;
    }

    public bool isOpened(string stageName)
    {
        GuerrillaDungeonOpenInfo info;
        if (this.GuerrillaDungeonOpenInfo.TryGetValue(stageName, out info))
        {
            var diff = info.OpenTime.AddMinutes(info.DurationInMinute);
            UTCDateTime now = TimeManager.Now();
            // Checks the schedule against the current time, so the result can differ from the
            // snapshot list until the next refresh.
            if (info.OpenTime <= now && diff > now)
            {
                return true;
            }
        }

        return false;
    }

    public List<string> GetOpenedStageNames()
    {
        // Returns the snapshot list itself, not a copy.
        return this.OpenedStageList;
    }

    public List<GuerrillaDungeonOpenInfo> GetSortedOpenedStages()
    {
        var filteredQuery = this.GuerrillaDungeonOpenInfo.Where(x => this.OpenedStageList.Contains(x.Key));

        List<GuerrillaDungeonOpenInfo> list = filteredQuery.Select(x => x.Value).ToList();

        list.Sort((x, y) =>
        {
            // Time elapsed past the close time is negative while a stage is open. Sorting it in
            // descending order puts the soonest-closing stage first; for example, one closing in 5
            // minutes (-5) comes before one closing in 20 (-20).
            var xElapsedTime = TimeManager.Now().Subtract(x.OpenTime.AddMinutes(x.DurationInMinute));
            var yElapsedTime = TimeManager.Now().Subtract(y.OpenTime.AddMinutes(y.DurationInMinute));

            return yElapsedTime.CompareTo(xElapsedTime);
        });

        return list;
    }

    public UTCDateTime GetCloseTime(GuerrillaDungeonStageSpec spec)
    {
        GuerrillaDungeonOpenInfo info;

        if (this.GuerrillaDungeonOpenInfo.TryGetValue(spec.UniqueName, out info) == false)
        {
            throw new Exception("No Open Info?!!");
        }

        var closeTime = info.OpenTime.AddMinutes(info.DurationInMinute);
        return closeTime;
    }
}
