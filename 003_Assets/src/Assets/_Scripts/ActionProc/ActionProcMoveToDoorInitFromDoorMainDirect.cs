/*
 * Moves an actor straight to a door's init point without pathfinding, holding the door open during
 * the walk and closing it on arrival. OnStateStart resolves the door, issues the direct move and
 * opens the door. DoTickNormal then follows the point until the actor stands on it. If setup could
 * not resolve the door, every tick fails.
 */
using UnityEngine;


using gartaVel.Engine;

using Inn.Network.API.Definitions.Types;

public class ActionProcMoveToDoorInitFromDoorMainDirect: ActionProcBase
{

	GameObject targetDoor = null;
	Vector3 lastTargetPos;
	Vector3 doorRotation;
	MoveType moveType;
	int doorIndex;

	/// <summary>
	/// Set only when OnStateStart found both the feature and a valid index; DoTickNormal returns
	/// Failure while it is false.
	/// </summary>
	bool isTargetPositionInitialized = false;

	public ActionProcMoveToDoorInitFromDoorMainDirect( TacticsContext context, MoveType mType, int doorIndex )
	{
		moveType = mType;
		this.doorIndex = doorIndex;
	}

	internal override void OnStateStart ( TacticsContext context )
	{
		LevelFeatureDoor doorFeature = context.OwnerActor.ContainingLevel.LvRendering.GetFeature<LevelFeatureDoor>( LevelFeatureType.Normal );

		if (doorFeature == null) {
			Log.LoggerLT.Log("[MoveToDoorInitFromDoorMainDirect] Failed to door feature from " + context.OwnerActor.ContainingLevel.Spec.UniqueName );
			return;
		}

		// Rejects indices outside EventInits; with two entries, only 0 and 1 pass.
		if (doorIndex < 0 || doorIndex >= doorFeature.EventInits.Count) {
			Log.LoggerLT.Log("[MoveToDoorInitFromDoorMainDirect] wrong door index (" + doorIndex  + ")");
			return;
		}

		targetDoor = doorFeature.EventInits [doorIndex];

		Vector3 doorPos = targetDoor.transform.position;
		lastTargetPos = doorPos;
		doorRotation = doorFeature.EventInits[doorIndex].transform.eulerAngles;

		if (moveType == MoveType.Walk) {
			context.OwnerActor.moveControl.SetWalkDirectTargetPosition ( doorPos , true );
		} else {
			context.OwnerActor.moveControl.SetRunDirectTargetPosition ( doorPos , true );
		}

		doorFeature.DoorManagers [doorIndex].RequestOpenDoor (context.OwnerActor);


		isTargetPositionInitialized = true;
	}

	internal override Return DoTickNormal ( TacticsContext context )
	{
		if( GameInstance.IsActorStatusLogging )
		{
			context.DevActionProcState = string.Format ("MoveToDoorInitDirect:Dr({0}) {1}", doorIndex, moveType.ToString() );
		}

		if (isTargetPositionInitialized == false) {
			return Return.Failure;
		}

		if ( context.OwnerActor.HeroData.FoeType == ActorFoeType.Enemy && context.OwnerActor.ContainingLevel == null )
		{
			UnityEngine.Debug.Log( "Check me;" );
		}

		
		Vector3 doorPos = targetDoor.transform.position;
		
		if (context.OwnerActor.Position == doorPos) {
			// The door feature is looked up again from the actor's current level rather than kept
			// from setup.
			LevelFeatureDoor doorFeature = context.OwnerActor.ContainingLevel.LvRendering.GetFeature<LevelFeatureDoor>( LevelFeatureType.Normal );
			
			doorFeature.DoorManagers [doorIndex].RequestCloseDoor (context.OwnerActor);
			
			return Return.Success;
		}
		
		// A new direct move is issued only when the door point has moved since the last request.
		if ( lastTargetPos != doorPos) {
			lastTargetPos = doorPos;

			if( moveType == MoveType.Walk ){
				context.OwnerActor.moveControl.SetWalkDirectTargetPosition ( doorPos , true );
			}else{
				context.OwnerActor.moveControl.SetRunDirectTargetPosition ( doorPos , true );
			}
		}
		
		return Return.Running;
	}
	
	internal override Return DoTickEscapeToSafePositionInterruptHandler ( TacticsContext context )
	{
		// An interrupt does not stop this move; it runs the normal tick, so the move carries on to
		// completion.
		return DoTickNormal( context );
	}
}
