using Inn.Network.API.Definitions.Spec.Battle.Stage;

/// <summary>
/// A stage's name in the account's language, from the language table of its kind of dungeon.
/// </summary>
public static class StageSpecNameProcedure
{
    public static string FindUiName(StageSpec stageSpec)
    {
        if (stageSpec is ScenarioDungeonStageSpec)
        {
            return GameInstance.Instance.StageNameScenarioLangSpec.FindByName(stageSpec.UiStageNameId);
        }

        if (stageSpec is GuerrillaDungeonStageSpec)
        {
            return GameInstance.Instance.StageNameGuerrillaLangSpec.FindByName(stageSpec.UiStageNameId);
        }

        if (stageSpec is WeeklyDungeonStageSpec)
        {
            return GameInstance.Instance.StageNameWeeklyLangSpec.FindByName(stageSpec.UiStageNameId);
        }

        if (stageSpec is AdventDungeonStageSpec)
        {
            return GameInstance.Instance.StageNameAdventLangSpec.FindByName(stageSpec.UiStageNameId);
        }

        // a stage with no name of its own (an arena's)
        return stageSpec.UniqueName;
    }
}
