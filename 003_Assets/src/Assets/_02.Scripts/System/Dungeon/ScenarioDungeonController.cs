public class ScenarioDungeonController : ModuleDungeonControllerBase
{
}
