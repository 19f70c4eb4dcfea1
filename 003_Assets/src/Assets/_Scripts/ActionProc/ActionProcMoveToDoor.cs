/*
 * Drives an actor through a level's door in three ticked stages. First it finds the door feature
 * and pathfinds to the chosen door's init point. On arrival it turns the actor to the door's
 * facing, sends it straight to the main point and asks the door to open, then closes the door once
 * the actor reaches the main point. CurrentState decides which handler each DoTickNormal call
 * runs, and doorFeature, doorIndex and targetDoor carry the chosen door from one stage to the
 * next. The escape interrupt handler closes the door first, then either stops the actor or lets
 * the last stage finish.
 */
using UnityEngine;


using gartaVel.Engine;

using Inn.Network.API.Definitions.Types;

public class ActionProcMoveToDoor: ActionProcBase
{

	/// <summary>
	/// Stages advance only in declaration order, and CurrentState starts at SearchingDoor because
	/// it is the enum's default value.
	/// </summary>
	private enum State
	{
		SearchingDoor,
		MovingToDoorInit,
		MovingToDoorMain
	};
	
	private State CurrentState;

	private LevelFeatureDoor doorFeature = null;
	private int doorIndex = -1;
	private GameObject targetDoor = null;
	/// <summary>
	/// Y Euler angle of the current door point; it is applied to the actor when it arrives at the
	/// init point.
	/// </summary>
	private float targetRotation = 0;
	/// <summary>
	/// Handle for the pending path request. Each new walk or run request is given the previous
	/// ticket, and the returned value replaces it.
	/// </summary>
	private PathFinderTicket pathFinderTicket = null;

	private MoveType moveType;

	public ActionProcMoveToDoor( TacticsContext context, MoveType mType )
	{
		// Shifts the actor's stored door number down by one, so a targetDoorIndex of 1 selects
		// element 0 of the EventInits, EventMains and DoorManagers lists.
		doorIndex = context.OwnerActor.targetDoorIndex-1;

		moveType = mType;
	}

    public ActionProcMoveToDoor( TacticsContext context, MoveType mType , int doorIndex )
    {
        // The index is used as given, with no shift, unlike in the other constructor.
        this.doorIndex = doorIndex;

        moveType = mType;
    }

	internal override Return DoTickNormal ( TacticsContext context )
	{
		if( GameInstance.IsActorStatusLogging )
		{
			context.DevActionProcState = string.Format ("MoveToDoor:{0} Dr({1}) {2}", CurrentState.ToString(), doorIndex, moveType.ToString() );
		}

		switch (CurrentState) {
		case State.SearchingDoor:
			return DoSearchingDoor (context);

		case State.MovingToDoorInit:
			return DoMovingToDoorInit (context);

		case State.MovingToDoorMain:
			return DoMovingToDoorMain (context);
		}

		return Return.Failure;
	}

	private Return DoSearchingDoor ( TacticsContext context )
	{
		// An exception anywhere along the actor, level and rendering chain is only logged,
		// together with which link was null. doorFeature then stays null, and the check below
		// fails the action.
		try{  
			doorFeature = context.OwnerActor.ContainingLevel.LvRendering.GetFeature<LevelFeatureDoor> ( LevelFeatureType.Normal );
		}catch( System.Exception err ){
			if( context.OwnerActor == null )
			{
				DebugLath.Log("MoveToDoor:OwneActor is null");
			}else if( context.OwnerActor.ContainingLevel == null ) {
				if( context.OwnerActor.Tactics != null )
				{
					DebugLath.Log("MoveToDoor:ContainingLevel is null : " + context.OwnerActor.HeroActorSpec.ActorUniqueName + "/" + context.OwnerActor.Tactics.TacticsName );
				}else{
					DebugLath.Log("MoveToDoor:ContainingLevel is null : Tactics is null");
				}
			}else {
				// Etc Exception
				DebugLath.Log("MoveToDoor:" + err.Message );
			}
		}

		if (doorFeature == null) {
			if( context.OwnerActor == null )
			{
				Log.LoggerLT.Log("MoveToDoor:OwneActor is null");
			}else if( context.OwnerActor.ContainingLevel == null ) {
				if( context.OwnerActor.Tactics != null )
				{
					Log.LoggerLT.Log("MoveToDoor:ContainingLevel is null : " + context.OwnerActor.HeroActorSpec.ActorUniqueName + "/" + context.OwnerActor.Tactics.TacticsName );
				}else{
					Log.LoggerLT.Log("MoveToDoor:ContainingLevel is null : Tactics is null");
				}
			}else {
				Log.LoggerLT.Log("MoveToDoor:FailedToFindDoorFeature: from " + context.OwnerActor.ContainingLevel.Name + " by " + context.OwnerActor.HeroActorSpec.ActorUniqueName);
			}

			return Return.Failure;
		}

		// doorIndex indexes the init-point list directly, with no range check here.
		targetDoor = doorFeature.EventInits[doorIndex];
		Vector3 doorPos = targetDoor.transform.position;
		targetRotation = targetDoor.transform.eulerAngles.y;

		if (moveType == MoveType.Walk) {
			pathFinderTicket = context.OwnerActor.moveControl.SetWalkTargetPosition (doorPos, pathFinderTicket);
		} else {
			pathFinderTicket = context.OwnerActor.moveControl.SetRunTargetPosition (doorPos, pathFinderTicket);
		}

		CurrentState = State.MovingToDoorInit;

		return Return.Running;
	}
	
	private Return DoMovingToDoorInit ( TacticsContext context )
	{
		Vector3 doorPos = targetDoor.transform.position;

		// Arrival relies on Unity's Vector3 equality, which allows only tiny float differences, so
		// the move has to end on the door point itself.
		if (context.OwnerActor.Position == doorPos) {
			context.OwnerActor.moveControl.ImmediateRotate (targetRotation);

			// From here the target becomes the same door's main point, which is reached by a
			// direct move instead of by pathfinding.
			targetDoor = doorFeature.EventMains [doorIndex];


			doorPos = targetDoor.transform.position;
			targetRotation = targetDoor.transform.eulerAngles.y;

			if( moveType == MoveType.Walk ){
				context.OwnerActor.moveControl.SetWalkDirectTargetPosition( doorPos , true );
			}else{
				context.OwnerActor.moveControl.SetRunDirectTargetPosition( doorPos , true );
			}

            // The door is asked to open after the direct move is issued, and it is closed only
            // when the main point is reached.
            doorFeature.DoorManagers [doorIndex].RequestOpenDoor (context.OwnerActor);

			CurrentState = State.MovingToDoorMain;
			return Return.Running;
		}
		
		// The path is requested again each tick while a ticket is still held, or while the mover's
		// final destination differs from the door point.
		if ( pathFinderTicket != null || context.OwnerActor.moveControl.GetFinalDestinationPosition () != doorPos) {
			if( moveType == MoveType.Walk ){
				pathFinderTicket = context.OwnerActor.moveControl.SetWalkTargetPosition( doorPos , pathFinderTicket );
			}else{
				pathFinderTicket = context.OwnerActor.moveControl.SetRunTargetPosition( doorPos , pathFinderTicket );
			}
		}
		
		return Return.Running;
	}

	private Return DoMovingToDoorMain ( TacticsContext context )
	{
		Vector3 doorPos = targetDoor.transform.position;


		if (context.OwnerActor.Position == doorPos) {
            doorFeature.DoorManagers [doorIndex].RequestCloseDoor (context.OwnerActor);

			return Return.Success;
		}

		// Direct moves carry no ticket, so a new request is made only when the final destination
		// has changed.
		if ( context.OwnerActor.moveControl.GetFinalDestinationPosition () != doorPos) {
			if( moveType == MoveType.Walk ){
				context.OwnerActor.moveControl.SetWalkDirectTargetPosition( doorPos , true );
			}else{
				context.OwnerActor.moveControl.SetRunDirectTargetPosition( doorPos , true );
			}
		}

		return Return.Running;
	}

	internal override Return DoTickEscapeToSafePositionInterruptHandler ( TacticsContext context )
	{
		// On any interrupt the door is closed as soon as a feature has been found, even if the
		// door was never asked to open.
		if (doorFeature != null) {
			doorFeature.DoorManagers [doorIndex].RequestCloseDoor (context.OwnerActor);
		}

		switch (CurrentState) {
		case State.SearchingDoor:
		case State.MovingToDoorInit:
			return StopActorAndClearInterrupt (context);

		// Past the init point the actor keeps moving to the main point instead of being stopped.
		case State.MovingToDoorMain:
			return DoMovingToDoorMain (context);
		}

		return Return.Failure;
	}
}
