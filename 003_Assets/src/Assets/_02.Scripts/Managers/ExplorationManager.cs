public class ExplorationManager
{
}
