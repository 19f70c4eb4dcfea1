public class WeeklyDungeonController : ModuleDungeonControllerBase
{
}
