using System;
using System.Collections.Generic;
using UnityEngine;

// Plays a story script line by line: a tap shows the next line, Skip ends it; the game may stand still meanwhile.
public class UiWinStoryPlayer : UiWindow
{
    public UILabel SpeakerNameLabel;
    public UILabel ScriptLabel;
    public GameObject StartEffect;

    private List<StoryScriptSpec> scriptList;
    private int currentIndex;
    private Action callbackAfterClosed;
    private bool needToStop;
    private bool isFinished;

    public static UiWinStoryPlayer Create(List<StoryScriptSpec> scriptList, Action callbackAfterClosed, bool needToStop = false, bool isEffect = false)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_DungeonStoryScript) as UiWinStoryPlayer;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

        // A null list becomes empty, so ShowScript(0) finishes at once: the window hides and the
        // callback runs before Create returns.
        window.scriptList = scriptList ?? new List<StoryScriptSpec>();
        window.callbackAfterClosed = callbackAfterClosed;
        window.needToStop = needToStop;
        window.StartEffect.SetActive(isEffect);

        if (needToStop)
        {
            // Inserts a time scale of 0 at the front of TimeScaler; Finish takes it off with
            // RemoveFirst.
            GameInstance.Instance.TimeScaler.InsertExclusiveAtFirst(0f, float.PositiveInfinity);
        }

        window.Show();
        window.ShowScript(0);
        return window;
    }

    private void ShowScript(int index)
    {
        currentIndex = index;

        // Past the last line the story ends. With 3 lines, the tap on line index 2 gives index 3,
        // which leads to Finish.
        if (currentIndex >= scriptList.Count)
        {
            Finish();
            return;
        }

        var script = scriptList[currentIndex];
        SpeakerNameLabel.text = GameInstance.Instance.StoryScriptLang.FindByName(script.SpeakerNameId);
        ScriptLabel.text = GameInstance.Instance.StoryScriptLang.FindByName(script.ScriptTextId);
    }

    // A tap on the window shows the next line.
    public void OnClickedNext()
    {
        ShowScript(currentIndex + 1);
    }

    public void Skip()
    {
        Finish();
    }

    private void Finish()
    {
        // Guards against a second Finish, so a Skip after the end cannot remove a time entry twice
        // or call the callback twice.
        if (isFinished)
            return;

        isFinished = true;
        Hide();

        if (needToStop)
        {
            GameInstance.Instance.TimeScaler.RemoveFirst();
        }

        if (callbackAfterClosed != null)
        {
            callbackAfterClosed();
        }
    }
}
