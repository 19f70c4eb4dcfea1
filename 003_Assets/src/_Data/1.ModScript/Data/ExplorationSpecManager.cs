public class ExplorationSpecManager
{
}
