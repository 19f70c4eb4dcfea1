/*
 * Box connector that logs its own class name, then runs the base export initialization unchanged.
 */
using gartaVel.Engine.Log;

public class IceCave01_03_ActorBoxConnector : LevelActorBoxConnector
{
    public override void InitializeBoxConnectorByExport()
    {
        LoggerLT.Log("IceCave01_03_ActorBoxConnector.Initialize");
        base.InitializeBoxConnectorByExport();
    }
}
