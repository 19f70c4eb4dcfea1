public class ExplorationRegionDataManager
{
}
