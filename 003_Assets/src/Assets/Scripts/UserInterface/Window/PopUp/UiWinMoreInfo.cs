using UnityEngine;

// The help of a content: its text is the entry of the information language spec named by the content.
public class UiWinMoreInfo : UiWindow
{
    private const string prefabPath = "UI2/Window/PopUp/WinMoreInfo";

    public UILabel TitleLabel;
    public UILabel DescriptionLabel;
    public UILabel ConfirmButtonLabel;

    // The help of a room of the inn (its level actor spec names the entry).
    public static UiWinMoreInfo Create(LevelData level)
    {
        string title = GameInstance.Instance.LevelActorNameLang.FindByName(level.Spec.UiId);
        return Create(title, level.Spec.MoreInfoUiId);
    }

    public static UiWinMoreInfo Create(string title, string informationId)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(prefabPath) as UiWinMoreInfo;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

        window.TitleLabel.text = title;
        window.DescriptionLabel.text = GameInstance.Instance.InformationLangSpec.FindByName(informationId);
        window.ConfirmButtonLabel.text = ConstString.Confirm;

        window.Show();

        return window;
    }

    public void OnClickedConfirm()
    {
        OnButtonClicked_Base_Close();
    }
}
