/*
 * Sends an actor through door 2 of the level's two-state feature and on past it. It sets a direct
 * move to the door's init point and queues a second waypoint beyond the door's main point. It then
 * waits until the actor stands on that waypoint. The speed-based offsets for the waypoint are
 * computed once, in the constructor.
 */
using UnityEngine;


using gartaVel.Engine;

using Inn.Network.API.Definitions.Types;

public class ActionProcMoveToDungeon: ActionProcBase
{

	private enum State
	{
		SearchingDoor,
		MovingBeyondDoor
	};

	private State CurrentState;
	
	private LevelFeatureBasicTwoState doorFeature = null;
	private int doorIndex = -1;

	private Vector3 initPosition;
	private Vector3 targetPosition;
	
	private MoveType moveType;
	private float moveUnit;
	private float heightMoveUnit;

	public ActionProcMoveToDungeon( TacticsContext context )
	{
		moveType = context.moveType;
		doorIndex = 2;
		// The offsets scale with run speed: with a RunSpeed of 2, the waypoint lies 3 units
		// further along z and 0.27 units higher than the main point.
		moveUnit = context.OwnerActor.HeroActorSpec.RunSpeed * 1.5f;
		heightMoveUnit = context.OwnerActor.HeroActorSpec.RunSpeed * 0.05f + 0.17f;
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

		case State.MovingBeyondDoor:
			return DoMovingBeyondDoor (context);
		}

		return Return.Failure;
	}
	
	Return DoSearchingDoor ( TacticsContext context )
	{
		doorFeature = context.OwnerActor.ContainingLevel.LvRendering.GetFeature<LevelFeatureBasicTwoState> ( LevelFeatureType.Normal );

		if (doorFeature == null) {
			Log.LoggerLT.Log("[MoveToDoor] Failed to door feature from " + context.OwnerActor.ContainingLevel.Spec.UniqueName );
			return Return.Failure;
		}

		initPosition = doorFeature.EventInits [doorIndex].transform.position;
		targetPosition = doorFeature.EventMains [doorIndex].transform.position;
		targetPosition.z += moveUnit;
		targetPosition.y += heightMoveUnit;
		
		if (moveType == MoveType.Walk) {
			context.OwnerActor.moveControl.SetWalkDirectTargetPosition (initPosition , true);
		} else {
			context.OwnerActor.moveControl.SetRunDirectTargetPosition (initPosition , true);
		}

		// The waypoint is added after the init move is set, so both moves are in place within a
		// single tick.
		context.OwnerActor.moveControl.AddTargetPosition ( targetPosition );

		CurrentState = State.MovingBeyondDoor;

		return Return.Running;
	}

	Return DoMovingBeyondDoor ( TacticsContext context )
	{
		// The action finishes only when Unity's approximate Vector3 equality matches the offset
		// waypoint.
		if (context.OwnerActor.Position == targetPosition) {
			return Return.Success;
		}

		return Return.Running;
	}
	
	internal override Return DoTickEscapeToSafePositionInterruptHandler ( TacticsContext context )
	{
		switch (CurrentState) {
		case State.SearchingDoor:
			return StopActorAndClearInterrupt (context);

		// Once the moves are queued, an interrupt does not stop the actor; the handler only keeps
		// checking for arrival.
		case State.MovingBeyondDoor:
			return DoMovingBeyondDoor (context);
		}
		
		return Return.Failure;
	}
}
