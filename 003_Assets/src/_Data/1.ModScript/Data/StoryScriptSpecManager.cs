public class StoryScriptSpecManager
{
}
