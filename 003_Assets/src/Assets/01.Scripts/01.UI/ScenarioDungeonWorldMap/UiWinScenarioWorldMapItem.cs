/*
 * Fills one dungeon tile on the world map window: title, enabled or disabled background, and three
 * stars, one per difficulty. A star is lit when the last stage of its difficulty is cleared.
 * Openness is computed once in Init and cached, so clicks act on the state at Init time. An opened
 * tile opens stage selection at the most recently entered stage, falling back to the dungeon's
 * first stage.
 */
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using UnityEngine;

public class UiWinScenarioWorldMapItem : MonoBehaviour
{
    public UISprite Background;
    public UISprite[] Stars;
    public UILabel Title;

    private bool isOpened;
    private ScenarioDungeonStageSpec firstStageSpec;

    public void Init(ScenarioDungeonStageSpec firstStage)
    {
        this.firstStageSpec = firstStage;
        Title.text = GameInstance.Instance.LocationNameLangSpec.FindByName(firstStage.DungeonUiNameId);       
        isOpened = GameInstance.Instance.StageClearInfoManager.IsOpened(this.firstStageSpec);

        if (isOpened)
        {
            Background.spriteName = firstStage.DungeonEnabledIconName;

            // Star slots 0, 1 and 2 stand for Normal, Heroic and Epic, so Stars needs at least
            // three entries.
            CheckStar(DifficultyType.Normal, 0);
            CheckStar(DifficultyType.Heroic, 1);
            CheckStar(DifficultyType.Epic, 2);
        }
        else
        {
            Background.spriteName = firstStage.DungeonDisabledIconName;
            // A locked dungeon hides every star instead of showing empty ones.
            for(int i = 0; i < Stars.Length; i++)
            {
                Stars[i].enabled = false;
            }
        }
    }

    private void CheckStar(DifficultyType difficulty, int starIndex)
    {
        var normalStageList = GameInstance.Instance.ScenarioDungeonStageSpec.GetStageList(this.firstStageSpec.DungeonIndex, difficulty);
        // Clearing the last stage in the difficulty's list counts as completing that difficulty;
        // an empty list throws here.
        var lastStage = normalStageList[normalStageList.Count - 1];

        if (GameInstance.Instance.StageClearInfoManager.IsCleared(lastStage))
        {
            Stars[starIndex].spriteName = "UI_Img_InfoStar_01";
        }
        else
        {
            Stars[starIndex].spriteName = "UI_Img_InfoStarBG_01";
        }
    }

    public void OnButtonClicked()
    {
        if (isOpened == false)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_ScenarioDungeon_WorldMapSealedTitle, ConstString.UI_ScenarioDungeon_WorldMapSealedMsg);
        }
        else
        {
            // A null result, or a stage that is not a ScenarioDungeonStageSpec, falls back to the
            // first stage.
            var recentlyEnteredStage = GameInstance.Instance.PlayerData.RecentlyEnteredDungeonDataManager.GetRecentlyEnteredScenarioDungeon(this.firstStageSpec.DungeonIndex) as ScenarioDungeonStageSpec;
            if (recentlyEnteredStage == null)
            {
                UiWinPopUpScenarioStageSelection.Create(this.firstStageSpec);
            }
            else
            {
                UiWinPopUpScenarioStageSelection.Create(recentlyEnteredStage);
            }
        }
    }
}
