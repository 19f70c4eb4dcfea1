/*
 * Holds the player's main quest: its index, the instance id the server gave when it started (0
 * while not started) and its progress, loaded from the account info and kept in step with the
 * server afterwards. StartQuest and CompleteQuest change local state only inside the server's
 * reply. Progress and dialog flags change locally at once and are sent without waiting.
 * CurrentQuestSpec is looked up from CurrQuestIndex on every read. The five dialog flags follow
 * the order of the spec's NpcDescType1..5 fields.
 */
using System.Collections.Generic;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// The main quest: which quest the player is on, whether it is started (its instance id) and its progress.
/// </summary>
public class MainQuestDataManager
{
    // a quest has up to five NPC dialogs (NpcDescType1..5)
    private const int DialogCount = 5;

    /// <summary>
    /// Ids of cleared quests from the server, with each quest CompleteQuest finishes appended.
    /// </summary>
    private List<int> clearedQuests = new List<int>();
    private bool[] dialogShown = new bool[DialogCount];
    /// <summary>
    /// Spec id of the last quest CheckNewMainQuest announced, so the pub menu is not flagged twice
    /// for the same quest.
    /// </summary>
    private int announcedQuestIndex;

    public int CurrQuestIndex { get; private set; }

    public long CurrentInstanceID { get; private set; }

    public int CurrentProgress { get; private set; }

    public MainQuestNotiIconController NotiIconController = new MainQuestNotiIconController();

    public MainQuestSpec CurrentQuestSpec
    {
        get { return GameInstance.Instance.MainQuestSpecManager.FindQuestByIndex(CurrQuestIndex); }
    }

    public void LoadFromServer(AccountInfo info)
    {
        // Without MainQuestInfo the previous values stay as they are.
        var questInfo = info.MainQuestInfo;
        if (questInfo == null)
        {
            return;
        }

        CurrQuestIndex = questInfo.CurrentQuestIndex;
        CurrentInstanceID = questInfo.CurrentInstanceID;
        CurrentProgress = questInfo.CurrentProgress;

        clearedQuests = questInfo.ClearedQuests != null ? new List<int>(questInfo.ClearedQuests) : new List<int>();

        // Server flags beyond five are dropped and missing ones stay false; for example a
        // three-element array sets only dialogs 1 to 3.
        dialogShown = new bool[DialogCount];
        if (questInfo.DialogShown != null)
        {
            for (int i = 0; i < DialogCount && i < questInfo.DialogShown.Length; i++)
            {
                dialogShown[i] = questInfo.DialogShown[i];
            }
        }
    }

    public void SetCurrentQuestIndex(int index)
    {
        CurrQuestIndex = index;
    }

    public void SetCurrentInstanceID(long instanceID)
    {
        CurrentInstanceID = instanceID;
    }

    public void SetCurrentProgress(int progress)
    {
        CurrentProgress = progress;
        // Progress is sent to the server each time with an empty callback, so the local value
        // changes before the server answers.
        GameInstance.Instance.Network.MainQuest.UpdateMainQuestProgress(progress, () => { });
    }

    public void IncreaseCurrentProgress()
    {
        SetCurrentProgress(CurrentProgress + 1);
    }

    /// <summary>
    /// The quest can be taken: it appears at once, or once its stage (RequestLevel) is cleared
    /// </summary>
    public bool IsActivated(MainQuestSpec spec)
    {
        if (spec == null)
        {
            return false;
        }

        switch (spec.AppearType)
        {
            // A ReachStage quest opens only once the stage named by RequestLevel is found and
            // cleared; an unknown stage name keeps it closed.
            case PubRequestAppearType.ReachStage:
                var stageSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FindByName(spec.RequestLevel);
                return stageSpec != null && GameInstance.Instance.StageClearInfoManager.IsCleared(stageSpec);
            default:
                return true;
        }
    }

    public bool CheckQuestCompleted(MainQuestSpec spec, int progress)
    {
        return GameInstance.Instance.PlayerData.PubRequestDataManager.CheckRequestCompleted(spec, progress);
    }

    /// <summary>
    /// When the quest now due has become available, the pub menu says so (once a quest).
    /// </summary>
    public void CheckNewMainQuest()
    {
        var spec = CurrentQuestSpec;
        // Nothing is announced when no spec is found, when a quest is already running (instance id
        // not 0) or when this quest was announced before.
        if (spec == null || CurrentInstanceID != 0 || announcedQuestIndex == spec.Id)
        {
            return;
        }

        if (IsActivated(spec))
        {
            announcedQuestIndex = spec.Id;
            GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(MenuItemType.Pub);
        }
    }

    public void StartQuest(MainQuestSpec spec, CallbackDelegate callback)
    {
        var request = new StartMainQuestInfo
        {
            QuestIndex = spec.Id,
            QuestType = spec.RequestType,
            QuestRunningTime = spec.RunningTime,
        };

        GameInstance.Instance.Network.MainQuest.StartMainQuest(request, (StartMainQuestResultInfo result) =>
        {
            // State changes only on the server's reply, and gold is then taken locally when the
            // quest costs any.
            CurrentInstanceID = result.InstanceID;
            CurrentProgress = 0;

            if (spec.RequireGold > 0)
            {
                AccountProcedure.Pay(Inn.Network.API.Definitions.Types.CostType.Gold, spec.RequireGold);
            }

            if (callback != null) callback();
        });
    }

    /// <summary>
    /// The tutorial's quest starts without the server.
    /// </summary>
    public void FakeStartQuestForTutorial(MainQuestSpec spec)
    {
        CurrQuestIndex = spec.Id;
        // The instance id comes from GenerateTempID instead of StartMainQuest, and progress
        // restarts at 0.
        CurrentInstanceID = ClientConstants.GenerateTempID();
        CurrentProgress = 0;
    }

    public void CompleteQuest(MainQuestSpec spec, CallbackDelegate callback)
    {
        GameInstance.Instance.Network.MainQuest.CompleteMainQuest(new ClearMainQuestInfo { InstanceID = CurrentInstanceID }, (ClearMainQuestResultInfo result) =>
        {
            // The quest is marked cleared, the instance reset to 0 and the quest icons removed
            // only after the server confirms, before the follow-up procedure gets the callback.
            clearedQuests.Add(spec.Id);
            CurrentInstanceID = 0;
            CurrentProgress = 0;
            NotiIconController.ClearAll();

            MainQuestCompleteProcedure.AfterCompleteQuest(spec, result, callback);
        });
    }

    /// <summary>
    /// The story script of the quest's NPC dialog of that type, the first time it is asked for (else empty)
    /// </summary>
    public string FindStoryScriptName(MainQuestSpec spec, MainQuestDescType type)
    {
        MainQuestDescType[] types = { spec.NpcDescType1, spec.NpcDescType2, spec.NpcDescType3, spec.NpcDescType4, spec.NpcDescType5 };
        string[] values = { spec.NpcDescTypeValue1, spec.NpcDescTypeValue2, spec.NpcDescTypeValue3, spec.NpcDescTypeValue4, spec.NpcDescTypeValue5 };

        // The first slot whose type matches and whose value is set decides. If it was already
        // shown the result is empty; otherwise it is marked, the flags are sent and its script
        // returned. A later slot of the same type is never reached.
        for (int i = 0; i < DialogCount; i++)
        {
            if (types[i] != type || CommonCalculator.IsEmptyOrNoneString(values[i]))
            {
                continue;
            }

            if (dialogShown[i])
            {
                return string.Empty;
            }

            dialogShown[i] = true;
            // A clone of the flags is sent, so later changes to dialogShown do not alter the array
            // handed to the request.
            GameInstance.Instance.Network.MainQuest.UpdateDialogStatus(new MainQuestDialogStatusInfo { DialogStatus = (bool[])dialogShown.Clone() }, (MainQuestDialogStatusInfo status) => { });
            return values[i];
        }

        return string.Empty;
    }

    /// <summary>
    /// A new quest: its dialogs are all to be shown again.
    /// </summary>
    public void DialogShownLogClear()
    {
        // Flags are reset locally before the server is told, without waiting for its reply.
        dialogShown = new bool[DialogCount];
        GameInstance.Instance.Network.MainQuest.ClearDialogStatus((MainQuestDialogStatusInfo status) => { });
    }
}
