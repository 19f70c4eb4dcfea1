/// <summary>
/// The beds of a level where heroes sleep lying to the left: a hero goes to the init point, then lies on the main point.
/// </summary>
public class LevelFeatureSleepL : LevelFeatureBasicTwoState
{
}
