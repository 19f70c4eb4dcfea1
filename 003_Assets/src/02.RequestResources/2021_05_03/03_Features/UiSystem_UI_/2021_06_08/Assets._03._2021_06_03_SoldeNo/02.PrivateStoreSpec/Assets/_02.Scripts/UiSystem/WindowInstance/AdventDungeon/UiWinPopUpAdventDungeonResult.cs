/*
 * Shows the result popup after an advent dungeon stage is cleared. Create pushes the window, then
 * Init stores the server result and target stage and fills the shared result base with the party's
 * heroes and an empty item list; ShowResult then plays the gold, advent point and experience
 * animations. Each button handler goes through ReturnToWorldMap, which marks the level cleared,
 * hides this popup and reopens the dungeon menu and advent map. After that it opens the stage list
 * and, for retry or next, the party selection for the chosen stage.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using System.Collections;
using UnityEngine;

public class UiWinPopUpAdventDungeonResult : UiWinPopUpResultBase
{
    public UILabel RetryButtonLabel;
    public UILabel NextButtonLabel;
    public UILabel ExitButtonLabel;

    AdventDungeonReturnPermitInfo resultInfo;
    StageData targetStage;

    public UiPointEarningAnimator AdventPoint;

    public static UiWinPopUpAdventDungeonResult Create(AdventDungeonReturnPermitInfo info, StageData targetStage)
    {
        UiWinPopUpAdventDungeonResult win = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/AdventDungeon/AdventDungeonClearResult") as UiWinPopUpAdventDungeonResult;
        win.Init(info, targetStage);
        win.Show();

        return win;
    }

    void Init(AdventDungeonReturnPermitInfo info, StageData targetStage)
    {
        resultInfo = info;
        this.targetStage = targetStage;

        PartyData party = GameInstance.Instance.PlayerData.PartyManager.FindByID(info.PartyID);
        InitBase(party.HeroInstanceIdList, new System.Collections.Generic.List<ItemInfo>()); // advent stages give no items
        SetButtonLabels();
    }

    void SetButtonLabels()
    {
        ExitButtonLabel.text = ConstString.UI_PopUpDungeonResultExit;
        NextButtonLabel.text = ConstString.UI_ScenarioDungeonResult_Next;
        RetryButtonLabel.text = ConstString.UI_ScenarioDungeonResult_Retry;
    }

    protected override IEnumerator ShowResult()
    {
        // Both experience enumerators are only created here and run later, one after the other;
        // gold and advent point start animating at once and are not waited on.
        var playerExpGaining = PlayerExp.GainExp(resultInfo.TotalAccountExp);
        var partyExpGaining  = PartyExp.GainedExp(resultInfo.TotalHeroExp);

        ItemInventoryData inven = GameInstance.Instance.PlayerData.InventoryData;

        Gold.StartAnimation(resultInfo.TotalGold);
        AdventPoint.StartAnimation(resultInfo.TotalAdventPoint);

        yield return StartCoroutine(playerExpGaining);
        // Runs between the two experience steps, once the account experience has finished
        // animating.
        CheckNewMainQuest();

        yield return StartCoroutine(partyExpGaining);
    }

    public void OnClickedReturn()
    {
        CheckNewMainQuest();
        OpenAdventDungeonStageSelection();
    }

    public void OnClickedRetry()
    {
        OpenSelectedStageHeroSelectionWin(targetStage.StageSpec as AdventDungeonStageSpec);
        CheckNewMainQuest();
    }

    public void OnClickedNext()
    {
        AdventDungeonStageSpec targetStageSpec   = targetStage.StageSpec as AdventDungeonStageSpec;
        AdventDungeonStageSpecManager specManger = GameInstance.Instance.AdventDungeonStageSpec;

        // With 10 entries in CurrentAdventAllStageSpecs, a stage whose StageIndex is 10 or more
        // shows the last-stage notice and stays on this popup instead of looking up a following
        // stage.
        if (targetStageSpec.StageIndex >= specManger.CurrentAdventAllStageSpecs.Count)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_AdventDungeon_LastStageTitle, ConstString.UI_AdventDungeon_LastStageMsg);
            return;
        }
        
        var stageSpec = (AdventDungeonStageSpec)specManger.NextStage(targetStage.StageSpec as AdventDungeonStageSpec);

        OpenSelectedStageHeroSelectionWin(stageSpec);
        CheckNewMainQuest();
    }

    void OpenAdventDungeonStageSelection()
    {
        ReturnToWorldMap();
        UiWinPopUpAdventStageSelection.Create((targetStage.StageSpec as AdventDungeonStageSpec).DungeonIndex);
    }

    void ReturnToWorldMap()
    {
        targetStage.LevelData.OnDungeonCleared();

        Hide();
        ShowDungeonMenu();
        UiWinPopUpAdventDungeonMap.Create();
    }
 
    /// <summary>
    /// ReturnToWorldMap creates the map first, then the stage list for the spec's dungeon is
    /// created, and party selection is created last.
    /// </summary>
    void OpenSelectedStageHeroSelectionWin(AdventDungeonStageSpec aSpec)
    {
        ReturnToWorldMap();

        UiWinPopUpAdventStageSelection.Create(aSpec.DungeonIndex);
        UiWinPopUpAdventDungeonPartySelection.Create(aSpec);
    }
}
