/// <summary>
/// The seats of a level: sitting actors go to the init point, then sit down on the main point.
/// </summary>
public class LevelFeatureSit : LevelFeatureBasicTwoState
{
}
