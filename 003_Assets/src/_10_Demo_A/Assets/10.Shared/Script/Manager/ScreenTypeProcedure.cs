/// <summary>
/// Maps a level to a screen type by checking its flags in order: null, inn and unmatched levels
/// give Inn, while scenario and battle dungeon levels give ScenarioDungeon.
/// </summary>
public static class ScreenTypeProcedure
{
    public static ScreenType GetScreenType(LevelData lvData)
    {
        if (lvData == null)
        {
            return ScreenType.Inn;
        }

        if (lvData.IsInnLevel)
        {
            return ScreenType.Inn;
        }

        if (lvData.IsScenarioDungeonLevel)
        {
            return ScreenType.ScenarioDungeon;
        }

        if (lvData.IsBattleDungeonLevel)
        {
            return ScreenType.ScenarioDungeon;
        }

        return ScreenType.Inn;
    }
}
