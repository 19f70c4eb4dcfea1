/*
 * Creates a LevelData for the stage from its spec. When a DungeonGate level spec shares the stage
 * level's category, it also creates a door LevelData linked to it both ways. The door is added at
 * floor 0 before the stage at floor -1. Each add runs as a coroutine on LevelActorManager that
 * CreateStage waits for.
 */
using System.Collections;
using System.Linq;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;

/// <summary>
/// Builds the levels of a dungeon stage: the battle level (below the ground) and the door level it is entered from.
/// </summary>
public class StageDataManager
{
    public const int StageFloor = -1;
    public const int DoorFloor = 0;

    public static StageDataManager Create()
    {
        return new StageDataManager();
    }

    public IEnumerator CreateStage(StageSpec stageSpec, StageData stage)
    {
        var levelManager = GameInstance.Instance.PlayerData.LevelManager;
        var levelSpecManager = GameInstance.Instance.LevelSpec;

        stage.StageSpec = stageSpec;
        stage.isAllDied = false;

        var lvData = new LevelData();
        lvData.InstanceID = ClientConstants.GenerateTempID();
        lvData.Spec = levelSpecManager.FindByName(stageSpec.LevelActorName);
        lvData.Name = stageSpec.UniqueName;
        lvData.Level = stageSpec.StageLevel;
        lvData.Stage = stage;
        stage.LevelData = lvData;

        // The first gate spec in SpecList with the same LevelCategory is used; with none, the
        // stage has no door and only the stage level is added.
        var doorSpec = levelSpecManager.SpecList.FirstOrDefault(x => x.Type == LevelType.DungeonGate && x.LevelCategory == lvData.Spec.LevelCategory);
        if (doorSpec != null)
        {
            var doorData = new LevelData();
            doorData.InstanceID = ClientConstants.GenerateTempID();
            doorData.Spec = doorSpec;
            doorData.Name = doorSpec.UniqueName;
            doorData.Stage = stage;
            doorData.LinkedLevelData = lvData;
            lvData.LinkedLevelData = doorData;
            stage.DoorLevelData = doorData;

            // Both adds are yielded, so the caller's coroutine resumes only once the level is in
            // place.
            yield return GameInstance.Instance.LevelActorManager.StartCoroutine(levelManager.AddLevelDataExplicitlyAt(doorData, DoorFloor));
        }

        yield return GameInstance.Instance.LevelActorManager.StartCoroutine(levelManager.AddLevelDataExplicitlyAt(lvData, StageFloor));
    }
}
