// Over the honor arena's mascot: the name of the last season's winner.
public class HonorArenaWinnerIndicator : ButtonIndicator
{
    public UILabel NameLabel;

    public void SetName(string winnerName)
    {
        NameLabel.text = winnerName;
    }
}
