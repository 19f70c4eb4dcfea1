/*
 * Fills a dungeon list entry for a guerrilla stage: its name, main image, remaining-time text and
 * enter label.
 */
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using System;

public static class GuerrillaDungeonListItemSettingProcedure
{
    public static void SetUITexts(UiWinBattleDungeonListItem.Data itemData, GuerrillaDungeonStageSpec stageSpec)
    {
        itemData.DungeonName = StageSpecNameProcedure.FindUiName(stageSpec);
        itemData.DungeonDescription = string.Empty;
        itemData.MainIllustName = stageSpec.UiStageMainImage;

        // Time left is the close time minus now and goes negative after closing. Closing at 18:00
        // with now at 17:15 gives 45 minutes.
        TimeSpan remainTime = GetRemainTimeInfo(stageSpec);
        itemData.InfoLabel = GetRemainTimeInfoString(remainTime);
        
        itemData.EnterButtonLabel = ConstString.BattleMenu_DungeonsEnterButtonLabel;
    }

    public static string GetRemainTimeInfoString(TimeSpan remainTime)
    {
        return string.Empty;
    }

    public static TimeSpan GetRemainTimeInfo(GuerrillaDungeonStageSpec stageSpec)
    {
        return GameInstance.Instance.GuerrillaDungeonDataManager.GetCloseTime(stageSpec).Subtract(TimeManager.Now());
    }
}
