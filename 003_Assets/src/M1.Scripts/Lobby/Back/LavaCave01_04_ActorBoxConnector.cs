/// <summary>
/// Box connector whose export initialization only calls the base version.
/// </summary>
public class LavaCave01_04_ActorBoxConnector : LevelActorBoxConnector
{
    public override void InitializeBoxConnectorByExport()
    {
        base.InitializeBoxConnectorByExport();
    }
}
