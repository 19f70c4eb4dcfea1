/// <summary>
/// A row of the story script table: one line of a story script, played in Order from its entry point.
/// </summary>
public class StoryScriptSpec
{
    public string ScriptName;
    public StoryEntryPoint EntryPoint;
    public int Order;

    public string SpeakerActorName;
    // LangSpecStoryScript id of the speaker's shown name
    public string SpeakerNameId;
    public string FaceIconName;

    // LangSpecStoryScript text id
    public string ScriptTextId;
}
