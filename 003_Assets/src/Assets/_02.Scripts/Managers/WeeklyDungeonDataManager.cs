public class WeeklyDungeonDataManager
{
}
