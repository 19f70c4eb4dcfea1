/*
 * Training room box connector that logs a line when initialised from export and then runs the base
 * initialisation unchanged.
 */
using Inn.Client.Control.Level;
using Inn.GameLogicData.LevelData.Actors;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using UnityEngine;
using UnityTools;
using gartaVel.Engine.Log;


public class TrainingRoom_01_ActorBoxConnector : LevelActorBoxConnector
{
    public override void InitializeBoxConnectorByExport()
    {
        LoggerLT.Log("TrainingRoom_01_ActorBoxConnector.Initialize");
        base.InitializeBoxConnectorByExport();
    }
}
