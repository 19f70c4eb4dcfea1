// The screens of the main scene.
public enum ScreenType
{
    Inn,
    ScenarioDungeon,
    Exploration,
    ArenaBattle,
}
