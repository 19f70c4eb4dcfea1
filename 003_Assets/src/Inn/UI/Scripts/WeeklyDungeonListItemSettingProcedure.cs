/*
 * Copies a weekly stage's localized title, main image and enter label into a dungeon list entry,
 * with a fixed description string.
 */
using Inn.Network.API.Definitions.Spec.Battle.Stage;

public static class WeeklyDungeonListItemSettingProcedure
{
    public static void SetUITexts(UiWinBattleDungeonListItem.Data itemData, WeeklyDungeonStageSpec stageSpec)
    {
        itemData.DungeonName = GameInstance.Instance.DungeonTitleNameWeeklyLangSpec.FindByName(stageSpec.UiTitleNameId);
        itemData.DungeonDescription = "DEPRECATED";
        itemData.MainIllustName = stageSpec.UiStageMainImage;
        itemData.EnterButtonLabel = ConstString.BattleMenu_DungeonsEnterButtonLabel;
    }
}
