/*
 * Drives the prompt-and-reload flow for an unfinished dungeon record. Declining the retry prompt
 * asks whether to give up, and cancelling that returns to the retry prompt, so the two dialogs
 * alternate until one is accepted. Accepting a retry fetches the record, closes all windows and
 * switches to the scenario dungeon view; a one-shot view-changed handler then dispatches to the
 * reload for the record's type. Giving up removes the record on the server and shows a notice.
 */
using System;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions;
using UnityEngine;
using Object = System.Object;

public class DungeonRecoverControl
{
    /// <summary>
    /// Set in the Retry callback and read later by the view-changed handler, so it must be assigned
    /// before the view switch is requested.
    /// </summary>
    RetryDungeonInfo retryInfo;

    public void AskDungeonRetry()
    {
        UiWinSimpleConfirm.CreateB1(ConstString.UI_RetryDungeon, ReloadDungeon, CancelRetry);
    }

    private void CancelRetry()
    {
        UiWinSimpleConfirm.CreateB1(ConstString.UI_GiveUpBattle, RemoveRecord,AskDungeonRetry);
    }

    private void ReloadDungeon()
    {
        GameInstance.Instance.Network.RetryDungeon.Retry(info => {
            retryInfo = info;
            MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
            // The handler is subscribed before ChangeViewTo, so it sees the change even if the
            // event is raised during that call.
            MainViewTargetGroupController.Instance.OnViewChangedCustomHandler += WaitViewChangedThenLoadDungeon;
            MainViewTargetGroupController.Instance.ChangeViewTo(ScreenType.ScenarioDungeon);
        });
    }

    private void WaitViewChangedThenLoadDungeon(ScreenType screenType)
    {
        // Other view changes are ignored, and the handler stays subscribed until the scenario
        // dungeon view arrives.
        if (screenType != ScreenType.ScenarioDungeon) {
            return;
        }

        DungeonBottomMenu dungeonMenu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
        dungeonMenu.HideBottomMenu();

        // Record types not listed here load nothing, but the handler is still removed below.
        switch(retryInfo.Type)
        {
            case RetryDungeonType.Scenario:
                ScenarioDungeonRecoverControl.ReloadScenarioDungeon(retryInfo);
                break;
            case RetryDungeonType.Guerrilla:
                GuerrillaDungeonRecoverControl.ReloadGuerrillaDungeon(retryInfo);
                break;
            case RetryDungeonType.Weekly:
                WeeklyDungeonRecoverControl.ReloadWeeklyDungeon(retryInfo);
                break;
            case RetryDungeonType.Arena:
                ArenaRecoverControl.ReloadArena(retryInfo, isHonorArena: false);
                break;
            case RetryDungeonType.HonorArena:
                ArenaRecoverControl.ReloadArena(retryInfo, isHonorArena: true);
                break;
        }

        // Unsubscribing makes the handler one-shot; without this, every later switch to the
        // scenario dungeon view would reload the record again.
        MainViewTargetGroupController.Instance.OnViewChangedCustomHandler -= WaitViewChangedThenLoadDungeon;
    }

    private void RemoveRecord()
    {
        GameInstance.Instance.Network.RetryDungeon.Remove(() => {
            UiWinSimpleNotification.CreateA1(ConstString.UI_RemoveDungeonRecord);
        });
    }
}
