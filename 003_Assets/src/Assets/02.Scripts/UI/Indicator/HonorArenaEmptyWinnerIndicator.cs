// Over the honor arena's stand-in mascot while no season has a winner: the stand-in's name.
public class HonorArenaEmptyWinnerIndicator : ButtonIndicator
{
    public UILabel NameLabel;

    public void SetName(string characterName)
    {
        NameLabel.text = characterName;
    }
}
