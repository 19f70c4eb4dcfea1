/*
 * Opens a popup about another arena player from an ArenaPlayerInfo: the title takes the user name,
 * the matched-player widget fills itself from the same info, and the score goes into the point
 * format. Create fills every label before Show, and confirming only closes the popup.
 */
using Assets._02.Scripts.Arena;
using Inn.Network.API.Definitions.PacketInfo;
using UnityEngine;

// Another player of the arena: name, rank, score and the party that player fights with.
public class UIWinPopUpArenaUserInfo : UiWindow
{
    public UILabel TitleLabel;
    public UiArenaMatchedPlayer PlayerInfo;
    public UILabel ScoreLabel;
    public UILabel ConfirmButtonLabel;

    public static UIWinPopUpArenaUserInfo Create(ArenaPlayerInfo userInfo)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_WinArenaUserInfo) as UIWinPopUpArenaUserInfo;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

        window.TitleLabel.text = userInfo.UserName;
        window.PlayerInfo.UpdateFrom(userInfo);
        window.ScoreLabel.text = string.Format(ConstString.UI_Pvp_PointFormat, userInfo.Score);
        window.ConfirmButtonLabel.text = ConstString.Confirm;
        window.Show();

        return window;
    }

    public void OnClickedConfirm()
    {
        OnButtonClicked_Base_Close();
    }
}
