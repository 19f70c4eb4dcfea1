/*
 * Box connector that logs its own class name, then runs the base export initialization unchanged.
 */
using gartaVel.Engine.Log;

public class IceCave01_02_ActorBoxConnector : LevelActorBoxConnector
{
    public override void InitializeBoxConnectorByExport()
    {
        LoggerLT.Log("IceCave01_02_ActorBoxConnector.Initialize");
        base.InitializeBoxConnectorByExport();
    }
}
