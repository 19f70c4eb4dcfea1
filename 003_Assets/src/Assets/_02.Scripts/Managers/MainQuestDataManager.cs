public class MainQuestDataManager
{
}
