// The dungeon's screen: the world map, or the playing UI of the dungeon being played.
public class ScenarioDungeonView : ViewBase
{
    public UiScenarioWorldMap WorldMap;
    public ScenarioDungeonPlayingUI ScenarioDungeonPlayingUI;
    public BattleDungeonPlayingUI BattleDungeonPlayingUI;
    public ArenaBattleDungeonPlayingUI ArenaBattleDungeonPlayingUI;

    public void ShowWorldMap()
    {
        WorldMap.gameObject.SetActive(true);
    }

    public void HideWorldMap()
    {
        WorldMap.gameObject.SetActive(false);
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
