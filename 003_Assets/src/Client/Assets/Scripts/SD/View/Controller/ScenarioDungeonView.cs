// The dungeon's screen: the world map, or the playing UI of the dungeon being played.
public class ScenarioDungeonView : ViewBase
{
    public UiScenarioWorldMap WorldMap;
    public ScenarioDungeonPlayingUI ScenarioDungeonPlayingUI;
    public BattleDungeonPlayingUI BattleDungeonPlayingUI;
    public ArenaBattleDungeonPlayingUI ArenaBattleDungeonPlayingUI;

    public void ShowWorldMap()
    {
        WorldMap.Show();
    }

    public void HideWorldMap()
    {
        WorldMap.Hide();
    }

    public void TurnOnCamera()
    {
        ViewCamera.enabled = true;
    }

    public void TurnOffCamera()
    {
        ViewCamera.enabled = false;
    }
}
