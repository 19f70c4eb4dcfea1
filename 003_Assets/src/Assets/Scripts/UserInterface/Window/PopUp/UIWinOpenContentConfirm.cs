/*
 * Builds the popup from a MainQuestSpec: the icon comes from the spec, and the description is
 * looked up in the main-quest content language table. The confirm button and the back key both end
 * in OnClickedConfirm. It releases the back key, hides the window, then runs onConfirm.
 */
using System;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

// Tells which content the main quest just completed opens; confirming opens it.
public class UIWinOpenContentConfirm : UiWindow
{
    public UILabel TitleLabel;
    public UISprite ContentIcon;
    public UILabel DescriptionLabel;
    public UILabel ConfirmButtonLabel;

    private Action onConfirm;

    public static UIWinOpenContentConfirm Create(MainQuestSpec spec, Action onConfirm)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_OpenContentConfirm) as UIWinOpenContentConfirm;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

        window.TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        window.ContentIcon.spriteName = spec.OpenContentIcon;
        window.DescriptionLabel.text = GameInstance.Instance.MainQuestContentLang.FindByName(spec.OpenContentText);
        window.ConfirmButtonLabel.text = ConstString.Confirm;
        window.onConfirm = onConfirm;

        // The back key confirms here rather than simply closing, so onConfirm still runs.
        ExternalInputController.Instance.SetEscapeKeyEvent(window.OnClickedConfirm);
        window.Show();

        return window;
    }

    public void OnClickedConfirm()
    {
        // The key is released before onConfirm runs, so a window that the callback opens can set
        // its own back-key handler without having it cleared.
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        Hide();

        if (onConfirm != null)
        {
            onConfirm();
        }
    }
}
