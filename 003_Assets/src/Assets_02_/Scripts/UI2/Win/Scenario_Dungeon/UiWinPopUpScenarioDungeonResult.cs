/*
 * Shows the result popup of a scenario dungeon run and routes the player onward. Create registers
 * the Escape handler and runs Init, which stores the result and fills the base display. Init also
 * credits items and gold unless isFakeResultForTutorial is set. ShowResult plays the reward
 * animations and then sets coroutineCompleted, and every button handler returns early until then.
 * Each exit path goes through ReturnToWorldMap and may then open stage or party selection.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 시나리오 던전 결과 창 
/// </summary>
public class UiWinPopUpScenarioDungeonResult : UiWinPopUpResultBase
{
    /// <summary>
    /// '다시 도전' 문구
    /// </summary>
    public UILabel RetryButtonLabel;

    /// <summary>
    /// '다음 단계' 문구
    /// </summary>
    public UILabel NextButtonLabel;

    /// <summary>
    /// '나가기' 문구
    /// </summary>
    public UILabel ExitButtonLabel;

    /// <summary>
    /// 나가기 버튼
    /// </summary>
    public GameObject ExitButton;

    /// <summary>
    /// 해당 던전 탐사 정보
    /// </summary>
    private ScenarioDungeonReturnPermitInfo resultInfo;

    /// <summary>
    /// 돌입했던 스테이지 정보
    /// </summary>
    private StageData targetStage;

    /// <summary>
    /// 튜토리얼에서의 연출인지 여부
    /// </summary>
    private bool isFakeResultForTutorial;

    public static UiWinPopUpScenarioDungeonResult Create(ScenarioDungeonReturnPermitInfo info, StageData targetStage,
        bool isFakeResultForTutorial)
    {
        var win =
            MainUiConnector.Instance.WindowStack.PushWindow(
                "UI2/Window/DungeonSelection/ScenarioDungeon/ScenarioDungeonClearResult") as
                UiWinPopUpScenarioDungeonResult;

        // The Escape handler is registered before Init, and Refresh registers it again.
        ExternalInputController.Instance.SetEscapeKeyEvent(win.OnEscapeKeyPressed);
        win.Init(info, targetStage, isFakeResultForTutorial);
        win.Show();

        return win;
    }

    private void Init(ScenarioDungeonReturnPermitInfo info, StageData targetStage, bool isFakeResultForTutorial)
    {
        GameInstance.Instance.GlobalEffectSoundManager.PlayResultPopUpSound();

        MainViewTargetGroupController.Instance.ScenarioDungeonView.WorldMap.Refresh();
        // Cleared so every button ignores clicks until ShowResult finishes.
        coroutineCompleted = false;
        this.resultInfo = info;
        this.targetStage = targetStage;
        this.isFakeResultForTutorial = isFakeResultForTutorial;

        InitBase(info.PartyMembers, info.RewardItems);

        // Inventory and gold are credited only when isFakeResultForTutorial is false.
        if (isFakeResultForTutorial == false)
        {
            AddItemsToInven(resultInfo);
        }

        SetButtonLabels();
    }

    /// <summary>
    /// 인벤토리, 소지금 업데이트
    /// </summary>
    /// <param name="info"></param>
    private void AddItemsToInven(ScenarioDungeonReturnPermitInfo info)
    {
        var invenData = GameInstance.Instance.PlayerData.InventoryData;
        var rewardItemsList = info.RewardItems;

        for (var i = 0; i < rewardItemsList.Count; i++)
        {
            var item = rewardItemsList[i].Unpack();
            // Each packed reward is unpacked and added to the inventory.
            invenData.AddItem(item, true);
        }

        AccountProcedure.IncreaseGold(info.TotalGold, true);
    }

    /// <summary>
    /// 창 갱신 시 ESC 키 이벤트 재등록
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        // Registers the Escape handler again after a refresh so Escape reaches this window.
        ExternalInputController.Instance.SetEscapeKeyEvent(OnEscapeKeyPressed);
    }

    private void SetButtonLabels()
    {
        RetryButtonLabel.text = ConstString.UI_ScenarioDungeonResult_Retry;
        NextButtonLabel.text = ConstString.UI_ScenarioDungeonResult_Next;
        ExitButtonLabel.text = ConstString.UI_ScenarioDungeonResult_Exit;
    }

    /// <summary>
    /// 보상 연출
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator ShowResult()
    {
        // Only the coroutines are created here; they run further down in order.
        var playerExpGaining = PlayerExp.GainExp(this.resultInfo.TotalAccountExp);
        var partyExpGaining = PartyExp.GainedExp(this.resultInfo.TotalHeroExp);

        var inven = GameInstance.Instance.PlayerData.InventoryData;
        var rewardItems = new List<ItemInstance>();

        for (var i = 0; i < this.resultInfo.RewardItems.Count; i++)
        {
            var item = this.resultInfo.RewardItems[i].Unpack();
            rewardItems.Add(item);
        }

        // The gold animation starts without being awaited, so it runs alongside the EXP
        // animations.
        Gold.StartAnimation(this.resultInfo.TotalGold);

        // Order: player EXP, then the main quest check, then party EXP, then item rewards.
        yield return StartCoroutine(playerExpGaining);

        CheckNewMainQuest();

        yield return StartCoroutine(partyExpGaining);
        yield return StartCoroutine(ItemReward.ShowReward(rewardItems));
        
        // Unlocks the button handlers.
        coroutineCompleted = true;
    }

    /// <summary>
    /// 월드맵 이동 버튼
    /// </summary>
    public void OnClickedWorldMap()
    {
        if (coroutineCompleted == false)
        {
            return;
        }

        ReturnToWorldMap();
        CheckNewMainQuest();
    }

    private void ReturnToWorldMap()
    {
        // Marks the level's dungeon as cleared before hiding this window and showing the dungeon
        // menu.
        targetStage.LevelData.OnDungeonCleared();
        Hide();
        ShowDungeonMenu();
        ExternalInputController.Instance.ResetEscapeKeyEvent();
    }

    public void OnClickedReturn()
    {
        if (coroutineCompleted == false)
        {
            return;
        }

        ReturnToWorldMap();
        // After returning to the world map, stage selection reopens for the stage just played.
        UiWinPopUpScenarioStageSelection.Create(targetStage.StageSpec as ScenarioDungeonStageSpec);
        CheckNewMainQuest();
        ExternalInputController.Instance.ResetEscapeKeyEvent();
    }

    public void OnClickedRetry()
    {
        if (coroutineCompleted == false)
        {
            return;
        }

        // Retry reopens stage and party selection for the same stage.
        OpenSelectedStageHeroSelectionWin(targetStage.StageSpec as ScenarioDungeonStageSpec);
        CheckNewMainQuest();
        ExternalInputController.Instance.ResetEscapeKeyEvent();
    }

    public void OnClickedNext()
    {
        if (coroutineCompleted == false)
        {
            return;
        }

        var currentSpec = targetStage.StageSpec as ScenarioDungeonStageSpec;
        var specs = GameInstance.Instance.ScenarioDungeonStageSpec;

        // Stops at the last stage: with a stage count of 10, StageIndex 10 shows the last-stage
        // notice.
        if (currentSpec.StageIndex >= specs.GetStageCount())
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_ScenarioDungeon_LastStageTitle,
                ConstString.UI_ScenarioDungeon_LastStageMsg);
            return;
        }

        // The next stage is the one whose StageIndex is one higher, e.g. 4 leads to 5.
        var nextSpec = GameInstance.Instance.ScenarioDungeonStageSpec.GetAllSpecs.Find(x =>
            x.StageIndex == currentSpec.StageIndex + 1);
        // A locked next stage only shows a notice and opens nothing.
        if (GameInstance.Instance.PlayerData.ScenarioDungeonStageDataManager.IsUnlocked(nextSpec.UniqueName) == false)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_NotOpenedAreaMsg);
        }
        else if (nextSpec.DungeonIndex == currentSpec.DungeonIndex &&
            nextSpec.Difficulty == currentSpec.Difficulty)
        {
            // If the next stage is in the same dungeon and difficulty, its spec is looked up again
            // with FindByIndex.
            OpenSelectedStageHeroSelectionWin(specs.FindByIndex(currentSpec.StageIndex + 1) as ScenarioDungeonStageSpec);
        }
        else
        {
            // Otherwise the found next spec is used as it is.
            OpenSelectedStageHeroSelectionWin(nextSpec);
        }

        CheckNewMainQuest();
    }

    private void OpenSelectedStageHeroSelectionWin(ScenarioDungeonStageSpec sSpec)
    {
        // Order matters: return to the world map, then push stage selection, then push party
        // selection so it sits on top.
        ReturnToWorldMap();
        UiWinPopUpScenarioStageSelection.Create(sSpec);
        UIWinPopUpDungeonPartySelection.Create(sSpec);
    }

    private void OnEscapeKeyPressed()
    {
        // The as cast gives null when the top window is not this result popup.
        var win = MainUiConnector.Instance.WindowStack.Peek() as UiWinPopUpScenarioDungeonResult;

        if (win != null)
        {
            OnClickedReturn();
        }
        else
        {
            // If another window is on top, Escape closes that window instead.
            MainUiConnector.Instance.WindowStack.CloseTopWindow();
        }
    }
}
