using Inn.Network.API.Definitions.Types;

/// <summary>
/// The inn's floors among the level types, and their icons.
/// </summary>
public static class LevelTypeProcedure
{
    /// <summary>
    /// A floor of the inn (the levels CommonCalculator.GetLevelSpecNameFromInnLevelType knows)
    /// </summary>
    public static bool IsInnLevelType(LevelType levelType)
    {
        switch (levelType)
        {
            case LevelType.Lobby:
            case LevelType.Pub:
            case LevelType.Bedroom:
            case LevelType.DungeonGate:
            case LevelType.Blacksmith:
            case LevelType.InnOwnerRoom:
            case LevelType.Shop:
            case LevelType.Restaurant:
            case LevelType.TrainingRoom:
            case LevelType.GameRoom:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// The sprite of the floor's icon
    /// </summary>
    public static string GetIconName(LevelType levelType)
    {
        return "ui_icon_floor_" + levelType.ToString().ToLower();
    }
}
