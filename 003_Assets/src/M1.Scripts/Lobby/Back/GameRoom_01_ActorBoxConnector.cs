/*
 * Box connector that logs its own class name, then runs the base export initialization unchanged.
 */
using gartaVel.Engine.Log;

public class GameRoom_01_ActorBoxConnector : LevelActorBoxConnector
{
    public override void InitializeBoxConnectorByExport()
    {
        LoggerLT.Log("GameRoom_01_ActorBoxConnector.Initialize");
        base.InitializeBoxConnectorByExport();
    }
}
