/// <summary>
/// Box connector whose export initialization only calls the base version.
/// </summary>
public class GoldMine_01_ActorBoxConnector : LevelActorBoxConnector
{
    public override void InitializeBoxConnectorByExport()
    {
        base.InitializeBoxConnectorByExport();
    }
}
