/*
 * Logs a line, then runs the base export initialization unchanged.
 */
using gartaVel.Engine.Log;

public class Bedroom_01_ActorBoxConnector : LevelActorBoxConnector
{
    public override void InitializeBoxConnectorByExport()
    {
        LoggerLT.Log("Bedroom_01_ActorBoxConnector.Initialize");
        base.InitializeBoxConnectorByExport();
    }
}
