/// <summary>
/// The beds of a level where heroes sleep lying to the right: a hero goes to the init point, then lies on the main point.
/// </summary>
public class LevelFeatureSleepR : LevelFeatureBasicTwoState
{
}
