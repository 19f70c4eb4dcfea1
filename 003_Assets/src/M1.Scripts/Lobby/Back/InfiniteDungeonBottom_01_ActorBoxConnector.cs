/*
 * Box connector that logs its own class name first, then runs the base export initialization
 * unchanged.
 */
using gartaVel.Engine.Log;

public class InfiniteDungeonBottom_01_ActorBoxConnector : LevelActorBoxConnector
{
    public override void InitializeBoxConnectorByExport()
    {
        LoggerLT.Log("InfiniteDungeonBottom_01_ActorBoxConnector.Initialize");
        base.InitializeBoxConnectorByExport();
    }
}
