/*
 * Box connector that logs its own class name, then runs the base export initialization unchanged.
 */
using gartaVel.Engine.Log;

public class InfiniteDungeon_02_ActorBoxConnector : LevelActorBoxConnector
{
    public override void InitializeBoxConnectorByExport()
    {
        LoggerLT.Log("InfiniteDungeon_02_ActorBoxConnector.Initialize");
        base.InitializeBoxConnectorByExport();
    }
}
