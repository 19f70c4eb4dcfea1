using System;
using System.Collections;

/// <summary>
/// Building and enhancing the inn's floors.
/// </summary>
public class InnCustomManager
{
    /// <summary>
    /// A floor was added or enhanced
    /// </summary>
    public static event Action OnAddOrEnhanceLevelDone;

    public static void AfterAddOrEnhanceLevel(LevelData lvData)
    {
        if (OnAddOrEnhanceLevelDone != null)
        {
            OnAddOrEnhanceLevelDone();
        }
    }

    /// <summary>
    /// Builds a new floor at the floor it names (the floors above move up), with its NPC.
    /// With showBuilding the camera brings the floors into view at once.
    /// </summary>
    public IEnumerator BuildNewLevel(LevelData lvData, bool showBuilding)
    {
        var levelManager = GameInstance.Instance.PlayerData.LevelManager;

        yield return GameInstance.Instance.LevelActorManager.StartCoroutine(levelManager.AddLevelDataAt(lvData, lvData.Floor));
        UiProcedure.AttachLevelBaseUI(lvData);
        yield return GameInstance.Instance.ActorController.StartCoroutine(levelManager.InitNPCs(lvData));

        if (showBuilding)
        {
            MainUiConnector.Instance.CameraDragHandler.CheckVisibleLevelsForMainCamera(true);
        }

        AfterAddOrEnhanceLevel(lvData);
    }
}
