using System;
using UnityEngine;

// The waiting popup (C1): shows a message while something loads, then the done message, and closes itself.
// The back key is ignored while it is up (GameInstance.OnEscapeKeyPressed).
public class WinPopUp2C1 : UiWindow
{
    public UILabel TitleLabel;
    public UILabel MessageLabel;

    private string doneMessage;
    private Func<bool> isDone;
    private Action onDone;
    private float closeDelaySeconds;
    private bool finished;

    // Waits until isDone answers true; then shows doneMessage, closes after closeDelaySeconds and calls onDone.
    public static WinPopUp2C1 CreateC1WithoutTimer(string title, string waitingMessage, string doneMessage, Func<bool> isDone,
        Action onDone = null, float closeDelaySeconds = 0.5f)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_PopUpC1) as WinPopUp2C1;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

        window.TitleLabel.text = title;
        window.MessageLabel.text = waitingMessage;
        window.doneMessage = doneMessage;
        window.isDone = isDone;
        window.onDone = onDone;
        window.closeDelaySeconds = closeDelaySeconds;
        window.Show();

        return window;
    }

    private void Update()
    {
        if (finished || isDone == null || !isDone())
        {
            return;
        }

        finished = true;
        MessageLabel.text = doneMessage;
        StartCoroutine(CloseAfterDelay());
    }

    private System.Collections.IEnumerator CloseAfterDelay()
    {
        if (closeDelaySeconds > 0f)
        {
            yield return new WaitForSeconds(closeDelaySeconds);
        }

        Hide();

        if (onDone != null)
        {
            onDone();
        }
    }
}
