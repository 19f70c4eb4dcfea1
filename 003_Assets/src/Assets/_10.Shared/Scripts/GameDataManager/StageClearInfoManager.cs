/*
 * Tracks, for each stage type, which stages have been opened and which have been cleared.
 * SetAsCleared records a first clear and then opens what follows. Scenario stages go through
 * OpenNewScenarioStage, whose unlocks are also recorded in ScenarioDungeonStageDataManager, and
 * all other types go through OpenNewStage by index. IsOpened reads that data manager for scenario
 * stages and the local open lists for every other type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.SkillPackage;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Spec.Battle.Stage;

public class StageClearInfoManager
{
    // 모든 스테이지
    Dictionary<StageType, List<StageSpec>> OpenedStageListMap;
    // 클리어한 스테이지들
    Dictionary<StageType, List<StageSpec>> ClearedStageListMap;

    public StageClearInfoManager()
    {
        // Open된 스테이지 목록 초기화
        OpenedStageListMap = new Dictionary<StageType, List<StageSpec>>();
        // Every StageType value gets an empty list up front, so lookups by type never miss a key.
        foreach (StageType type in Enum.GetValues(typeof(StageType)))
        {
            OpenedStageListMap[type] = new List<StageSpec>();
        }
        
        // Clear된 스테이지 목록 초기화
        ClearedStageListMap = new Dictionary<StageType, List<StageSpec>>();
        foreach (StageType type in Enum.GetValues(typeof(StageType)))
        {
            ClearedStageListMap[type] = new List<StageSpec>();
        }
    }

    public void SetAsCleared(StageType stageType, string name)
    {
        StageSpecManager specManager = GameInstance.Instance.GetStageSpecManager(stageType);

        StageSpec spec = specManager.FindByName(name);

        // 클리어 Stage List를 가져옴
        List<StageSpec> clearedStages = ClearedStageListMap[stageType];
        
        // 첫 클리어한 Spec인 경우만
        if (!clearedStages.Contains(spec))
        {
            // Only the first clear adds the stage, opens the next one and raises NewStageClear.
            // Repeat clears change nothing.
            clearedStages.Add(spec);

            // 다음 Stage를 Open
            if (stageType == StageType.SCENARIO_DUNGEON)
            {
                OpenNewScenarioStage(spec, false);
            }
            else
            {
                OpenNewStage(spec);
            }

            // 스테이지 오픈 즉시 업데이트하기 위해서 이벤트를 사용.
            EventProcedure.NewStageClear.Invoke();
        }
    }

    public bool IsCleared(StageSpec spec)
    {
        // Matches by UniqueName rather than by the spec object.
        return ClearedStageListMap[spec.Type].Exists(it => it.UniqueName == spec.UniqueName);
    }

    public void OpenNewStage(StageSpec spec)
    {
        // Spec 오픈
        List<StageSpec> openedStages = OpenedStageListMap[spec.Type];

        StageSpecManager specManager = GameInstance.Instance.GetStageSpecManager(spec.Type);

        // 다음 Stage가 없으면 패스!
        int nextIndex = spec.StageIndex + 1;
        // Stops when no stage has the next index. For example, with 10 stages and a StageIndex of
        // 10, the next index 11 exceeds the count.
        if (specManager.GetStageCount() < nextIndex)
        {
            return;
        }
       
        StageSpec nextSpec = specManager.FindByIndex(nextIndex);

        if (!openedStages.Contains(nextSpec))
        {
            openedStages.Add(nextSpec);
        }
    }


    public void OpenNewScenarioStage(StageSpec spec, bool isMainQuest)
    {
        // 오픈된 스테이지가 추가됨.
        List<StageSpec> openedStages = OpenedStageListMap[Inn.Network.API.Definitions.Types.StageType.SCENARIO_DUNGEON];
        
        // 클리어 Stage List를 가져옴
        List<StageSpec> clearedStages = ClearedStageListMap[StageType.SCENARIO_DUNGEON];

        if(isMainQuest)
        {
            // Main quest path: opens the stage after the highest unlocked one, but only once that
            // stage has been cleared.
            StageSpec lastStage = GameInstance.Instance.ScenarioDungeonStageSpec.FindByName(GameInstance.Instance.PlayerData.ScenarioDungeonStageDataManager.UnlockedMaxStageName);
            if (clearedStages.Contains(lastStage))
            {
                //단위별 난이도 순으로 리스트에 배치되어있음.
                var nextSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FindByIndex(lastStage.StageIndex + 1) as ScenarioDungeonStageSpec;
                //다음 던전의 난이도도 순서대로 나와있지 않을수도 있으니까 한번 더 체크.
                if(nextSpec.Difficulty != DifficultyType.EASY)
                {
                    // When the next stage by index is not EASY, the first stage of the next
                    // dungeon index is opened instead.
                    nextSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FirstStageList.Find(x => x.DungeonIndex == nextSpec.DungeonIndex + 1);

                }
                openedStages.Add(nextSpec);
                GameInstance.Instance.PlayerData.ScenarioDungeonStageDataManager.UnlockStage(nextSpec.UniqueName);
            }
        }
        else
        {
            var stageSpec = spec as ScenarioDungeonStageSpec;

            //난이도 Easy
            if (stageSpec.Difficulty == DifficultyType.EASY)
            {
                //바로 다음 던젼을 연결해놨기때문에 그냥 열어줌.
                if (GameInstance.Instance.PlayerData.ScenarioDungeonStageDataManager.NextStageCanBeUnlocked(stageSpec.UniqueName))
                {
                    // For an EASY stage whose wave group contains "_15", the first stage of the
                    // next dungeon index is opened as well as the next-by-index stage opened
                    // below.
                    if (stageSpec.Difficulty == DifficultyType.EASY && stageSpec.WaveGroupName.Contains("_15"))
                    {
                        //다음 레귤러 던전 오픈
                        var regularDungeon = GameInstance.Instance.ScenarioDungeonStageSpec.FirstStageList.Find(x => x.DungeonIndex == stageSpec.DungeonIndex + 1);

                        openedStages.Add(regularDungeon);
                        GameInstance.Instance.PlayerData.ScenarioDungeonStageDataManager.UnlockStage(regularDungeon.UniqueName);
                    }
                }
                else
                {
                    //맥스 스테이지까지만 오픈해주기 위해
                    if (!stageSpec.WaveGroupName.Contains("_15"))
                    {
                        // An EASY stage that cannot unlock its next stage stops here, unless its
                        // wave group contains "_15".
                        return;
                    }
                }
            }
            
            //난이도 Highest : stage=15 이면 스톱시킨다.
            if (stageSpec.Difficulty == DifficultyType.HIGHEST)
            {
                // A HIGHEST stage whose wave group contains "_15" opens nothing further.
                if (stageSpec.WaveGroupName.Contains("_15"))
                {
                    return;
                }
            }

            // Every other case opens the stage at StageIndex + 1 and unlocks it by name.
            var nextStageSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FindByIndex(stageSpec.StageIndex + 1);
            //다음 던전 오픈하기
            openedStages.Add(nextStageSpec);
            GameInstance.Instance.PlayerData.ScenarioDungeonStageDataManager.UnlockStage(nextStageSpec.UniqueName);
        }
    }

    public void OpenNewRegion(ExplorationSpec spec)
    {
        // Unlocks regions 1 through UniqueIndex inclusive. For example, a UniqueIndex of 3 unlocks
        // regions 1, 2 and 3, and 0 unlocks none.
        for (var i = 1; i <= spec.UniqueIndex; i++)
        {
            GameInstance.Instance.PlayerData.ExplorationRegionDataManager.UnlockRegion(i);
        }
    }

    public bool IsOpened(StageSpec spec)
    {
        if (spec.Type == StageType.SCENARIO_DUNGEON)
        {
            // Scenario stages are checked against the data manager's unlock state, not the local
            // open list.
            return GameInstance.Instance.PlayerData.ScenarioDungeonStageDataManager.IsUnlocked(spec.UniqueName);
        }
        return OpenedStageListMap[spec.Type].Contains(spec);
    }

    public int GetCurrentStageIndex(StageType stageType)
    {
        // Counts the cleared stages and adds one; for example, 4 cleared stages give 5.
        return ClearedStageListMap[stageType].Count + 1;
    }
}
