/*
 * Loads the quest table and indexes it twice: by Id for single lookups, and by quest type into
 * arrays for the public per-type getters. A type with no rows gives an empty array rather than
 * null.
 */
using System.Collections.Generic;
using System.Linq;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.Spec;

public class QuestSpecManager
{
    private SpecLoader<QuestSpec> specManager;
    private Dictionary<int, QuestSpec> questMap = new Dictionary<int, QuestSpec>();
    private Dictionary<QuestSpec.Types, QuestSpec[]> questTypeMap = new Dictionary<QuestSpec.Types, QuestSpec[]>();

    public static QuestSpecManager Create()
    {
        QuestSpecManager manager = new QuestSpecManager();
        manager.specManager = new SpecLoader<QuestSpec>(SharedConstants.SpecName_QuestSpec);
        manager.Init();

        return manager;
    }

    private void Init()
    {
        var specs = specManager.GetAllSpecList();
        for (int i = 0; i < specs.Count; i++)
        {
            // A repeated Id overwrites, so GetSpecById returns the later row.
            questMap[specs[i].Id] = specs[i];
        }

        // GroupBy keeps source order within each group, so each type's array lists its quests in
        // load order.
        foreach (var group in specs.GroupBy(x => x.Type))
        {
            questTypeMap[group.Key] = group.ToArray();
        }
    }

    public QuestSpec GetSpecById(int id)
    {
        QuestSpec spec = null;
        questMap.TryGetValue(id, out spec);
        return spec;
    }

    private QuestSpec[] GetAllSpecs(QuestSpec.Types type)
    {
        QuestSpec[] specs;
        if (questTypeMap.TryGetValue(type, out specs))
        {
            // This is the stored array, so writing into it changes what later calls return for
            // that type.
            return specs;
        }

        // A type with no quests gets a fresh empty array.
        return new QuestSpec[0];
    }

    public QuestSpec[] GetAllAchievementSpecs()
    {
        return GetAllSpecs(QuestSpec.Types.Achievement);
    }

    public QuestSpec[] GetAllDailyMissionSpecs()
    {
        return GetAllSpecs(QuestSpec.Types.DailyMission);
    }

    public QuestSpec[] GetAllWeeklyMissionSpecs()
    {
        return GetAllSpecs(QuestSpec.Types.WeeklyMission);
    }

    public QuestSpec[] GetAllChapterClearmissionSpecs()
    {
        return GetAllSpecs(QuestSpec.Types.ChapterClearMission);
    }
}
