// The inn's screen.
public class InnView : ViewBase
{
    private bool isTurnOffAndBlurBlocked = false;

    public void ShowView()
    {
        TurnOnView();
        TurnOnUI();
    }

    // While an inn event plays, windows do not blur the inn.
    public void BlockTurnOffAndBlurRequest()
    {
        isTurnOffAndBlurBlocked = true;
    }

    public void ReleaseTurnOffAndBlurBlock()
    {
        isTurnOffAndBlurBlocked = false;
    }

    public override void TurnOffAndBlur()
    {
        if (isTurnOffAndBlurBlocked)
            return;

        base.TurnOffAndBlur();
    }
}
