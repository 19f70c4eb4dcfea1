public class StageDataManager
{
}
