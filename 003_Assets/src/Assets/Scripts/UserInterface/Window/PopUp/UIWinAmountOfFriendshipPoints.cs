/*
 * Pushes the popup prefab onto the window stack, fills its labels with the two point amounts and
 * shows it. Confirming closes it through the base window.
 */
using UnityEngine;

// After friendship points were sent: how many were sent to the friends and how many the player got for it.
public class UIWinAmountOfFriendshipPoints : UiWindow
{
    public UILabel TitleLabel;
    public UILabel SentMessageLabel;
    public UILabel SentPointLabel;
    public UILabel ObtainedMessageLabel;
    public UILabel ObtainedPointLabel;
    public UILabel ConfirmButtonLabel;

    public static UIWinAmountOfFriendshipPoints Create(int sentPoint, int obtainedPoint)
    {
        // The prefab must carry this component; otherwise the cast yields null.
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_PopUpAmountOfFriendshipPoints) as UIWinAmountOfFriendshipPoints;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

        window.TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        window.SentMessageLabel.text = ConstString.UI_FriendshipPointSentMsg;
        // Thousands are grouped with the current culture's separator, so 12345 becomes "12,345".
        window.SentPointLabel.text = sentPoint.ToString("#,##0");
        window.ObtainedMessageLabel.text = ConstString.UI_FriendshipPointObtainedMsg;
        window.ObtainedPointLabel.text = obtainedPoint.ToString("#,##0");
        window.ConfirmButtonLabel.text = ConstString.Confirm;
        window.Show();

        return window;
    }

    public void OnClickedConfirm()
    {
        // This popup sets no back-key handler, so the back key goes to GameInstance.
        OnButtonClicked_Base_Close();
    }
}
