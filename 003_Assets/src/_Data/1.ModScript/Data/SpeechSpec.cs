/// <summary>
/// A row of the speech table: a line an actor may say (LangSpecSpeech text id) when a speech type occurs.
/// </summary>
public class SpeechSpec
{
    public string ActorName;
    public SpeechType Type;
    public string SpeechTextId;

    // chance in percent that the line is said when its type occurs
    public int Probability;
}
