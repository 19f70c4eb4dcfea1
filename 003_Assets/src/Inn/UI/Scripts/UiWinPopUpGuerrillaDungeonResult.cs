/*
 * Shows the result popup after a guerrilla dungeon clear. It plays the gold, experience and item
 * rewards in sequence. Create pushes the window and Init stores the result and stage and registers
 * the escape key. The ShowResult coroutine animates everything and then sets coroutineCompleted,
 * and every exit button does nothing until then. Leaving marks the level cleared, hides the popup
 * and shows the dungeon menu. The player may then reopen stage selection or go straight to party
 * selection.
 */
using Inn.Client;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using System.Collections;
using System.Collections.Generic;

public class UiWinPopUpGuerrillaDungeonResult : UiWinPopUpResultBase
{
    public UILabel ExitButtonLabel;
    public UILabel RetryButtonLabel;

    private GuerrillaDungeonReturnPermitInfo resultInfo;
    
    private StageData targetStage;

    public static UiWinPopUpGuerrillaDungeonResult Create(GuerrillaDungeonReturnPermitInfo info, StageData targetStage)
    {
        var ui = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/DungeonSelection/GuerrillaDungeon/GuerrillaDungeonClearResult") as UiWinPopUpGuerrillaDungeonResult;
        ui.Init(info, targetStage);
        ui.Show();

        return ui;
    }

    private void Init(GuerrillaDungeonReturnPermitInfo info, StageData targetStage)
    {
        GameInstance.Instance.GlobalEffectSoundManager.PlayResultPopUpSound();

        // Locks all buttons until ShowResult finishes.
        coroutineCompleted = false;
        resultInfo = info;
        this.targetStage = targetStage;
        InitBase(info.PartyMembers, info.RewardItems);

        SetButtonLabels();

        ExternalInputController.Instance.SetEscapeKeyEvent(OnEscapeKeyPressed);
    }

    public override void Refresh()
    {
        base.Refresh();
        // Re-registers the escape handler whenever this window is refreshed, because it may have
        // been replaced while another window was on top.
        ExternalInputController.Instance.SetEscapeKeyEvent(OnEscapeKeyPressed);
    }

    private void SetButtonLabels()
    {
        ExitButtonLabel.text = ConstString.UI_PopUpDungeonResultExit;
        RetryButtonLabel.text = ConstString.UI_PopUpDungeonResultRetry;
    }

    protected override IEnumerator ShowResult()
    {
        IEnumerator playerExpGaining = PlayerExp.GainExp(resultInfo.TotalAccountExp);
        IEnumerator partyExpGaining = PartyExp.GainedExp(resultInfo.TotalHeroExp);

        var rewardItems = new List<ItemInstance>();
        for (int i = 0; i < resultInfo.RewardItems.Count; ++i)
        {
            ItemInstance item = resultInfo.RewardItems[i].Unpack();
            rewardItems.Add(item);
        }

        // Gold is started without waiting, so it animates alongside the experience bars.
        Gold.StartAnimation(resultInfo.RewardGold);

        yield return StartCoroutine(playerExpGaining);

        // New main quests are checked after player experience and before party experience.
        CheckNewMainQuest();

        yield return StartCoroutine(partyExpGaining);

        yield return StartCoroutine(ItemReward.ShowReward(rewardItems));

        coroutineCompleted = true;
    }

    public void OnClickedReturn()
    {
        if(coroutineCompleted)
        {
            ExternalInputController.Instance.ResetEscapeKeyEvent();
            OpenGuerrillaDungeonStageSelection();

            CheckNewMainQuest();
        }
    }

    private void OpenGuerrillaDungeonStageSelection()
    {
        if (coroutineCompleted)
        {
            ReturnToWorldMap();
            // Create returns null and shows a notice instead when no stage is open.
            UiWinPopUpGuerrillaStageSelection.Create();
        }
    }

    public void OnClickedWorldMap()
    {
        if (coroutineCompleted)
        {
            ReturnToWorldMap();

            CheckNewMainQuest();
        }
    }

    private void ReturnToWorldMap()
    {
        targetStage.LevelData.OnDungeonCleared();

        Hide();

        ShowDungeonMenu();
    }

    public void OnClickedRetry()
    {
        if (coroutineCompleted)
        {
            ExternalInputController.Instance.ResetEscapeKeyEvent();

            // Retry works only while the stage is still open. It then stacks the stage selection
            // and the party selection on top of the dungeon menu, in that order.
            if (GameInstance.Instance.GuerrillaDungeonDataManager.isOpened(targetStage.StageSpec.UniqueName))
            {
                ReturnToWorldMap();

                UiWinPopUpGuerrillaStageSelection.Create();
                UIWinPopUpDungeonPartySelection.Create(targetStage.StageSpec);
            }
            else
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_GuerrillaDungeonCannotEnter);
            }

            CheckNewMainQuest();
        }
    }

    private void OnEscapeKeyPressed()
    {
        // If this popup is on top, Escape acts as Return; otherwise it closes whatever window sits
        // above it.
        if (MainUiConnector.Instance.WindowStack.Peek() as UiWinPopUpGuerrillaDungeonResult != null)
        {
            OnClickedReturn();
        }
        else
        {
            MainUiConnector.Instance.WindowStack.CloseTopWindow();
        }
    }
}
