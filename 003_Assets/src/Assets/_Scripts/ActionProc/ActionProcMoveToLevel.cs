/*
 * Walks an actor out of its current level and into the level reserved for it, through door
 * features, as a six-stage machine ticked by DoTickNormal. It first picks an exit door: either the
 * one whose doorway the actor already stands in, or a random one reached by pathfinding. It walks
 * the actor to that door's main point, closes the door and waits a random moment. It then moves
 * the actor from the old level to the reserved one at a random door's main point. Finally it walks
 * the actor to that door's init point and closes the door behind it. doorFeature and doorIndex
 * switch to the new level's door at the transfer.
 */
using UnityEngine;


using gartaVel.Engine;

using Inn.Network.API.Definitions.Types;

public class ActionProcMoveToLevel: ActionProcBase
{
	
	private enum State
	{
		SearchingDoor,
		MovingToDoorInit,
		CheckForExit,
		RandomWaitForEntering,
		MovingToDoorMain,
		MovingToNewDoorInit
	};
	
	private State CurrentState;

	private LevelFeatureDoor doorFeature = null;
	private int doorIndex = -1;
	private GameObject targetDoor = null;
	private float targetRotation = 0;
	private PathFinderTicket pathFinderTicket = null;
	
	private MoveType moveType;
	/// <summary>
	/// Seconds accumulated in RandomWaitForEntering. waitTimeInS is the drawn target, and 0 means
	/// no target has been drawn yet.
	/// </summary>
	private float waitTimeElapsedInS = 0f;
	private float waitTimeInS = 0f;
	
	public ActionProcMoveToLevel( TacticsContext context )
	{
		moveType = context.moveType;
	}
	
	internal override Return DoTickNormal ( TacticsContext context )
	{
		if( GameInstance.IsActorStatusLogging )
		{
			// This log line reads the reserved level's spec, so ReservedLevelToMoveIn must be set
			// whenever logging is on.
			context.DevActionProcState = string.Format ("MoveToLevel:{0} Dr({1}) {2} : {3}", CurrentState.ToString(), doorIndex, moveType.ToString(), context.OwnerActor.ReservedLevelToMoveIn.Spec.UniqueName );
		}

		switch (CurrentState) {
		case State.SearchingDoor:
			return DoSearchingDoor (context);
			
		case State.MovingToDoorInit:
			return DoMovingToDoorInit (context);

		case State.CheckForExit:
			return CheckForExit ( context );

		case State.RandomWaitForEntering:
			return RandomWaitForEntering ( context );
			
		case State.MovingToDoorMain:
			return DoMovingToDoorMain (context);

		case State.MovingToNewDoorInit:
			return DoMovingToNewDoorInit ( context );
		}
		
		return Return.Failure;
	}

	Return DoSearchingDoor ( TacticsContext context )
	{
		// The actor is already in the reserved level, so the action succeeds at once.
		if (context.OwnerActor.ReservedLevelToMoveIn == context.OwnerActor.ContainingLevel) {
			return Return.Success;
		}

		try{  
			// An exception here is only logged. doorFeature keeps its earlier value, and the null
			// check below decides what happens.
			doorFeature = context.OwnerActor.ContainingLevel.LvRendering.GetFeature<LevelFeatureDoor> ( LevelFeatureType.Normal );
		}catch( System.Exception ){
			DebugLath.Log("No door?? Actor :" + context.OwnerActor );
			if( context.OwnerActor != null )
			{
				DebugLath.Log("No door?? ContainingLevel:" + context.OwnerActor.ContainingLevel );
			}
			if( context.OwnerActor.ContainingLevel != null )
			{
				DebugLath.Log("No door?? lvRendering:" + context.OwnerActor.ContainingLevel.LvRendering );
			}
		}
		
		if (doorFeature == null) {
			if( context.OwnerActor.ContainingLevel != null )
			{
				Log.LoggerLT.Log("[MoveToLevel] Failed to door feature from " + context.OwnerActor.ContainingLevel.Spec.UniqueName );
			}
			return Return.Failure;
		}

		// Only doors 0 and 1 are examined. The actor counts as standing in a doorway when its x
		// lies between that door's init x and main x, in either order. For example, an init x of
		// 10, a main x of 12 and an actor x of 11 select that door.
		for( int i = 0; i < 2; i++ )
		{
			float initPointDist = doorFeature.EventInits [i].transform.position.x;
			float mainPointDist = doorFeature.EventMains [i].transform.position.x;
			float actorPointDist = context.OwnerActor.Position.x;

			if (   ( actorPointDist <= initPointDist && actorPointDist >= mainPointDist )
			    || ( actorPointDist >= initPointDist && actorPointDist <= mainPointDist ) )
			{
				// An actor already in the doorway skips the init point and goes straight to the
				// main point, with the door opened.
				targetDoor = doorFeature.EventMains [i];
				Vector3 doorPos = targetDoor.transform.position;
				targetRotation = targetDoor.transform.eulerAngles.y;

				if( moveType == MoveType.Walk ){
					context.OwnerActor.moveControl.SetWalkDirectTargetPosition( doorPos , true );
				}else{
					context.OwnerActor.moveControl.SetRunDirectTargetPosition( doorPos , true );
				}

				doorIndex = i;
				
				doorFeature.DoorManagers [doorIndex].RequestOpenDoor (context.OwnerActor);
				
				CurrentState = State.CheckForExit;
				
				return Return.Running;
			}
		}

		// Otherwise a door is chosen from the generator's value modulo 2, and the actor pathfinds
		// to that door's init point.
		doorIndex = GameInstance.Instance.RandomGenerator.Next() % 2;
		
		targetDoor = doorFeature.EventInits[doorIndex];
		Vector3 doorPos2 = targetDoor.transform.position;
		targetRotation = targetDoor.transform.eulerAngles.y;
		
		if (moveType == MoveType.Walk) {
			pathFinderTicket = context.OwnerActor.moveControl.SetWalkTargetPosition (doorPos2, pathFinderTicket);
		} else {
			pathFinderTicket = context.OwnerActor.moveControl.SetRunTargetPosition (doorPos2, pathFinderTicket);
		}
		
		CurrentState = State.MovingToDoorInit;
		
		return Return.Running;
	}
	
	private Return DoMovingToDoorInit ( TacticsContext context )
	{
		Vector3 doorPos = targetDoor.transform.position;
		
		if (context.OwnerActor.Position == doorPos) {
			context.OwnerActor.moveControl.ImmediateRotate (targetRotation);
			
			targetDoor = doorFeature.EventMains [doorIndex];
			doorPos = targetDoor.transform.position;
			targetRotation = targetDoor.transform.eulerAngles.y;
			
			doorFeature.DoorManagers [doorIndex].RequestOpenDoor (context.OwnerActor);

			if( moveType == MoveType.Walk ){
				context.OwnerActor.moveControl.SetWalkDirectTargetPosition( doorPos , true );
			}else{
				context.OwnerActor.moveControl.SetRunDirectTargetPosition( doorPos , true );
			}

			CurrentState = State.CheckForExit;
			return Return.Running;
		}
		
		// While a ticket is held, or the destination no longer matches the door point, the path
		// request is renewed using the previous ticket.
		if ( pathFinderTicket != null || context.OwnerActor.moveControl.GetFinalDestinationPosition () != doorPos) {
			if( moveType == MoveType.Walk ){
				pathFinderTicket = context.OwnerActor.moveControl.SetWalkTargetPosition( doorPos , pathFinderTicket );
			}else{
				pathFinderTicket = context.OwnerActor.moveControl.SetRunTargetPosition( doorPos , pathFinderTicket );
			}
		}
		
		return Return.Running;
	}
	
	private Return CheckForExit ( TacticsContext context )
	{
		Vector3 doorPos = targetDoor.transform.position;
		
		
		// Reaching the main point closes the exit door and starts the random wait before the level
		// change.
		if (context.OwnerActor.Position == doorPos) {
			CurrentState = State.RandomWaitForEntering;
			
			doorFeature.DoorManagers [doorIndex].RequestCloseDoor (context.OwnerActor);
			
		} else if (context.OwnerActor.moveControl.GetFinalDestinationPosition () != doorPos) {
			if( moveType == MoveType.Walk ){
				context.OwnerActor.moveControl.SetWalkDirectTargetPosition( doorPos , true );
			}else{
				context.OwnerActor.moveControl.SetRunDirectTargetPosition( doorPos , true );
			}
		}
		
		return Return.Running;
	}
	
	private Return RandomWaitForEntering ( TacticsContext context )
	{
		// Random.value lies in [0, 1], so the wait is at most 2 seconds. For example, a draw of
		// 0.6 gives 1.2 seconds, built up by adding Time.deltaTime each tick. The state changes on
		// the first tick after the elapsed time reaches the target.
		if (waitTimeInS == 0) {
			waitTimeInS = Random.value * 2;
		}
		
		if (waitTimeElapsedInS < waitTimeInS) {
			waitTimeElapsedInS += Time.deltaTime;
		} else {
			CurrentState = State.MovingToDoorMain;
		}
		
		return Return.Running;
	}

	private Return DoMovingToDoorMain ( TacticsContext context )
	{
		// If the reserved level's id is no longer valid, the action fails. Before that, the hero
		// is removed from the hired queue or the citizen queue, depending on its IsHired flag.
		if (!GameInstance.Instance.PlayerData.LevelManager.IsVaildLevelId(context.OwnerActor.ReservedLevelToMoveIn.InstanceID)) {
			HeroData heroData = context.OwnerActor.HeroData;
			if (heroData.IsHired) {

				GameInstance.Instance.InnHeroCountManager.RemoveHeroFromQueue (heroData);

			} else {

				GameInstance.Instance.InnCitizenCountManager.RemoveHeroFromQueue (heroData);
			}
			return Return.Failure;
		}

		// From here doorFeature refers to the reserved level's door, and that is the door the
		// interrupt handler will close.
		doorFeature = context.OwnerActor.ReservedLevelToMoveIn.LvRendering.GetFeature<LevelFeatureDoor> ( LevelFeatureType.Normal );
		
		if (doorFeature == null) {
			Log.LoggerLT.Log("[MoveToLevel] Failed to door feature from target level : " + context.OwnerActor.ReservedLevelToMoveIn.Spec.UniqueName );
			return Return.Failure;
		}
		
		// The entry door in the new level is chosen independently of the exit door.
		doorIndex = GameInstance.Instance.RandomGenerator.Next() % 2;
		
		targetDoor = doorFeature.EventInits[doorIndex];
		Vector3 doorPos = targetDoor.transform.position;
		targetRotation = targetDoor.transform.eulerAngles.y;
		
		// The actor is removed from the old level, and its containing-level link is cleared,
		// before it is added to the reserved level. AddActor receives the actor's foe type and the
		// chosen door's main point object.
		LevelData oldLevel = context.OwnerActor.ContainingLevel;
		oldLevel.RemoveActor (context.OwnerActor);
		context.OwnerActor.RemoveContainingLevel ();
		context.OwnerActor.ReservedLevelToMoveIn.AddActor ( 
		                                                   context.OwnerActor, 
		                                                                  context.OwnerActor.HeroData.FoeType, 
		                                                                  doorFeature.EventMains[doorIndex].gameObject );




		// The door managers are read through the actor's containing level as it stands after
		// AddActor.
		System.Collections.Generic.List<LevelActorAutoDoorManager> doorManagers = context.OwnerActor.ContainingLevel.LvRendering.GetFeature<LevelFeatureDoor>(LevelFeatureType.Normal).DoorManagers;
		
		doorManagers [doorIndex].RequestOpenDoor (context.OwnerActor);

		if (moveType == MoveType.Walk) {
			context.OwnerActor.moveControl.SetWalkDirectTargetPosition ( doorPos , true );
		} else {
			context.OwnerActor.moveControl.SetRunDirectTargetPosition ( doorPos , true );
		}

		CurrentState = State.MovingToNewDoorInit;
		
		return Return.Running;
	}
	
	private Return DoMovingToNewDoorInit ( TacticsContext context )
	{
		Vector3 doorPos = targetDoor.transform.position;
		
		// Arrival at the new door's init point closes that door and ends the action with Success.
		if (context.OwnerActor.Position == doorPos) {

			System.Collections.Generic.List<LevelActorAutoDoorManager> doorManagers = context.OwnerActor.ContainingLevel.LvRendering.GetFeature<LevelFeatureDoor>(LevelFeatureType.Normal).DoorManagers;

			doorManagers [doorIndex].RequestCloseDoor (context.OwnerActor);
			
			return Return.Success;
		}
		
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
		// The door at doorIndex is closed first, on whichever level doorFeature currently belongs
		// to.
		if (doorFeature != null) {
			doorFeature.DoorManagers [doorIndex].RequestCloseDoor (context.OwnerActor);
		}
		
		// CheckForExit has no case here, so an interrupt during it returns Failure. The stages
		// from the random wait onwards keep running instead of stopping.
		switch (CurrentState) {
		case State.SearchingDoor:
		case State.MovingToDoorInit:
			return StopActorAndClearInterrupt (context);
			
		case State.RandomWaitForEntering:
			return RandomWaitForEntering ( context );


		case State.MovingToDoorMain:
			return DoMovingToDoorMain (context);

		case State.MovingToNewDoorInit:
			return DoMovingToNewDoorInit ( context );
		}
		
		return Return.Failure;
	}
}
