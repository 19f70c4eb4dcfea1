/*
 * Shows the result popup after a daily dungeon clear. Init plays the result sound, clears
 * coroutineCompleted, stores the result, fills the base with the party heroes and reward items and
 * registers the Escape handler. ShowResult animates gold, experience and items, and only at the
 * end sets coroutineCompleted. Both buttons check that flag, so clicks do nothing until the
 * animations end. Both exits go through ReturnToWorldMap, which marks the level cleared and
 * reopens the dungeon menu.
 */
using Inn.Network.API.Definitions.PacketInfo;
using System;
using System.Collections;

public class UiWinPopUpDailyDungeonResult : UiWinPopUpResultBase
{
    public UILabel ExitButtonLabel;

    WeeklyDungeonReturnPermitInfo resultInfo;
    StageData targetStage;

    public static UiWinPopUpDailyDungeonResult Create(WeeklyDungeonReturnPermitInfo info, StageData targetStage)
    {
        UiWinPopUpDailyDungeonResult win = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/DungeonSelection/DailyDungeon/DailyDungeonClearResult") as UiWinPopUpDailyDungeonResult;
        win.Init(info, targetStage);
        win.Show();

        return win;
    }

    void Init(WeeklyDungeonReturnPermitInfo info, StageData targetStage)
    {
        GameInstance.Instance.GlobalEffectSoundManager.PlayResultPopUpSound();
        // Reset here so the buttons and Escape stay inert until this popup's ShowResult sets it
        // again.
        coroutineCompleted = false;
        resultInfo = info;
        this.targetStage = targetStage;

        PartyData party = GameInstance.Instance.PlayerData.PartyManager.FindByID(info.PartyID);
        InitBase(party.HeroInstanceIdList, info.RewardItems);
        SetButtonLabels();

        ExternalInputController.Instance.SetEscapeKeyEvent(new Action(OnEscapeKeyPressed));

    }

    public override void Refresh()
    {
        base.Refresh();

        // Registers the Escape handler again on each Refresh, as Init does.
        ExternalInputController.Instance.SetEscapeKeyEvent(new Action(OnEscapeKeyPressed));
    }

    void SetButtonLabels()
    {
        ExitButtonLabel.text = ConstString.UI_PopUpDungeonResultExit;
    }

    protected override IEnumerator ShowResult()
    {
        var playerExpGaining = PlayerExp.GainExp(resultInfo.TotalAccountExp);
        var partyExpGaining = PartyExp.GainedExp(resultInfo.TotalHeroExp);

        // Reward items are unpacked up front. Gold then animates without being awaited, while
        // player experience, the quest check, party experience and the item reward each wait for
        // the previous step.
        var rewardItems = new System.Collections.Generic.List<ItemInstance>();
        for (int i = 0; i < resultInfo.RewardItems.Count; ++i)
        {
            ItemInstance item = resultInfo.RewardItems[i].Unpack();
            rewardItems.Add(item);
        }
        Gold.StartAnimation(resultInfo.RewardGold);

        yield return StartCoroutine(playerExpGaining);
        CheckNewMainQuest();

        yield return StartCoroutine(partyExpGaining);

        yield return StartCoroutine(ItemReward.ShowReward(rewardItems));

        coroutineCompleted = true;
    }

    public void OnClickedReturn()
    {
        if (coroutineCompleted)
        {
            OpenDailyDungeonStageSelection();
            CheckNewMainQuest();
            // The Escape handler is reset only on this path, not in OnClickedWorldMap.
            ExternalInputController.Instance.ResetEscapeKeyEvent();
        }
    }

    void OpenDailyDungeonStageSelection()
    {
        ReturnToWorldMap();
        UiWinPopUpDailyStageSelection.Create();
    }

    public void OnClickedWorldMap()
    {
        if (coroutineCompleted)
        {
            ReturnToWorldMap();
            CheckNewMainQuest();
        }
    }

    void ReturnToWorldMap()
    {
        targetStage.LevelData.OnDungeonCleared();

        Hide();
        ShowDungeonMenu();
    }

    private void OnEscapeKeyPressed()
    {
        // When this popup is the top window, Escape acts as the Return button and is ignored until
        // the animations finish; otherwise it closes whatever window is on top.
        if (MainUiConnector.Instance.WindowStack.Peek() as UiWinPopUpDailyDungeonResult)
        {
            OnClickedReturn();
        }
        else
        {
            MainUiConnector.Instance.WindowStack.CloseTopWindow();
        }
    }
}
