/*
 * Loads advent definitions and their time schedules and works out when each schedule's prepare
 * phase and dungeon phase open. From UTCDateTime.Now it reports which advent is active and which
 * phase it is in. Each schedule opens with a prepare phase of PreparatoryTime hours, followed by a
 * dungeon phase of AdventTime hours. Other managers filter their tables by AdventGroupID, which is
 * -1 when nothing is running.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Network.API.Definitions.Spec;
using gartaVel.Engine.Time;

public class AdventSpecManager {

    private SpecLoader<AdventSpec> specManager;
    private SpecLoader<AdventTimeSpec> timeSpecManager;

    private List<AdventSpec> specList = new List<AdventSpec>();
    private List<AdventTimeSpec> timeSpecList = new List<AdventTimeSpec>();


    public AdventSpecManager()
    {
    }

    public static AdventSpecManager Create()
    {
        AdventSpecManager SpecManager = new AdventSpecManager();
        SpecManager.specManager = new SpecLoader<AdventSpec>("AdventSpec_Data");
        SpecManager.timeSpecManager = new SpecLoader<AdventTimeSpec>("AdventTimeSpec_Data");

        SpecManager.Init();

        return SpecManager;
    }

    private void Init()
    {
        // specList is loaded first because each schedule's durations come from it. Every
        // schedule's AdventIndex must match an AdventSpec UniqueID.
        specList = specManager.GetAllSpecList();

        List<AdventTimeSpec> listspec = timeSpecManager.GetAllSpecList();

        foreach (var spec in listspec)
        {
            // Example: if the open date parses to 00:00 and PreparatoryTime is 24, the prepare
            // phase opens at 00:00 and the dungeon opens 24 hours later.
            UTCDateTime startTime = UTCDateTime.Parse(spec.AdventOpenDate);
            int prepareTime = specList.Find(x => x.UniqueID == spec.AdventIndex).PreparatoryTime;
            spec.AdventPrepareOpenTime = startTime;
            spec.AdventDungeonOpenTime = startTime.AddHours(prepareTime);
            timeSpecList.Add(spec);
        }   
    }

    public AdventTimeSpec FindTimeByIndex(int index)
    {
        return timeSpecList.Find(x => x.AdventIndex == index);
    }

    public AdventSpec FindByIndex(int index)
    {
        return specList.Find(x => x.UniqueID == index);
    }

    #region  마스터 데이터에 있어서 안되면 접근수 없는 프로퍼티
    /// <summary>
    /// Schedules are scanned in list order, and within each one the dungeon window is checked
    /// before the prepare window. The first match wins, and both window ends count as inside.
    /// Example: open at 0h, prep 24, AdventTime 48. At 10h the result is Prepare; at 24h and at 30h
    /// it is Ing.
    /// </summary>
    public AdventStatus AdventDungeonStatus
    {
        get{    
            UTCDateTime time = UTCDateTime.Now;

            foreach (var timeSpec in timeSpecList)
            {
                if (timeSpec.AdventDungeonOpenTime <= time)
                {
                    AdventSpec spec = specList.Find(x => x.UniqueID == timeSpec.AdventIndex);

                    if (time <= timeSpec.AdventDungeonOpenTime.AddHours(spec.AdventTime))
                        return AdventStatus.Ing;
                }

                if (timeSpec.AdventPrepareOpenTime <= time)
                {
                    AdventSpec spec = specList.Find(x => x.UniqueID == timeSpec.AdventIndex);  

                    if (time <= timeSpec.AdventPrepareOpenTime.AddHours(spec.PreparatoryTime))
                        return AdventStatus.Prepare;
                }
            }

            return AdventStatus.None;
        }
    }

    //현재 진행중인 이벤트 그룹 아이디를 리턴 진행하지 않으면 -1
    public int AdventGroupID
    {
        get
        {
            int index = -1;

            if (AdventDungeonStatus != AdventStatus.None)
            {
                // Picks the last schedule in list order whose prepare phase has started, so this
                // relies on the schedule rows being in time order.
                AdventTimeSpec timeSpec = timeSpecList.FindLast(x => x.AdventPrepareOpenTime <= UTCDateTime.Now);

                return timeSpec.AdventIndex;
            }

            return index;
        }
    }

    public AdventSpec CurrentSpec
    {
        get
        {
            // Is null when no advent is active, because no UniqueID matches -1.
            return specList.Find(x => x.UniqueID == AdventGroupID);
        }
    }

    public UTCDateTime FinishPrepareTime
    {
        get
        {
            // The duration comes from the active group's AdventSpec, while the start time comes
            // from CurrentTimeSpec. When no advent is active, groupID is -1 and no spec is found.
            int groupID = AdventGroupID;
            AdventSpec spec = specList.Find(x => x.UniqueID == groupID);

            return CurrentTimeSpec.AdventPrepareOpenTime.AddHours(spec.PreparatoryTime);
        }
    }

    public UTCDateTime FinishDungeonTime
    {
        get
        {
            int groupID = AdventGroupID;
            AdventSpec spec = specList.Find(x => x.UniqueID == groupID);

            return CurrentTimeSpec.AdventDungeonOpenTime.AddHours(spec.AdventTime); 
        }
    }

    public AdventTimeSpec CurrentTimeSpec
    {
        get
        {
            // Starts from the first schedule and keeps the one with the latest prepare time that
            // is not after now. Because the comparison is strict, an equal time keeps the earlier
            // row. If none has started, the first row is returned, so at least one schedule must
            // exist.
            AdventTimeSpec spec = timeSpecList[0];

            for(int i = 0; i < timeSpecList.Count; i++)
            {
                if(timeSpecList[i].AdventPrepareOpenTime <= UTCDateTime.Now)
                {
                    if(spec.AdventPrepareOpenTime < timeSpecList[i].AdventPrepareOpenTime)
                    {
                        spec = timeSpecList[i];
                    }
                }
            }

            return spec;
        }
    }

    public UTCDateTime NextPrepareTime
    {
        get
        {
            // Gives MinValue while an advent is in prepare or dungeon phase. Otherwise it gives
            // the first future prepare time in list order, or MinValue when there is none.
            if (AdventDungeonStatus != AdventStatus.None)
                return UTCDateTime.MinValue;

            for(int i = 0; i < timeSpecList.Count; i++)
            {
                if(timeSpecList[i].AdventPrepareOpenTime > UTCDateTime.Now)
                {
                    return timeSpecList[i].AdventPrepareOpenTime;
                }
            }

            return UTCDateTime.MinValue;
        }
    }
    #endregion
}
