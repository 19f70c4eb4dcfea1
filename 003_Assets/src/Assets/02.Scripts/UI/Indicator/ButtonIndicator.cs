using UnityEngine;

// A button over an actor's head (boost a labor, take a trade ...); a tap does what the subclass says.
public class ButtonIndicator : HeadEventUIBase
{
    public UISprite ButtonSprite;
    public GameObject MainQuestNoti;

    public void ShowMainQuestNoti()
    {
        MainQuestNoti.SetActive(true);
    }

    public void HideMainQuestNoti()
    {
        MainQuestNoti.SetActive(false);
    }

    public override void SetDepth()
    {
        ButtonSprite.depth = BaseMinDepth;
    }

    public override void Show()
    {
        gameObject.SetActive(true);
        SetDepth();
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    protected virtual void OnClicked()
    {
    }

    void OnClick()
    {
        OnClicked();
    }
}
