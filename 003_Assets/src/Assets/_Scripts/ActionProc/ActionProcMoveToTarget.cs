/*
 * Closes the distance between an actor and its action target until the selected skill can reach
 * the target. Each tick recomputes the shortfall, snaps a point that far toward the target to a
 * grid cell centre, and runs or walks there, so a moving target updates the destination. The
 * single shared instance holds no state of its own.
 */
using UnityEngine;


public class ActionProcMoveToTarget: ActionProcBase
{
	private ActionProcMoveToTarget ()
	{
	}
	
	/// <summary>
	/// One instance serves every caller; the class has no fields, so all state lives in the
	/// context.
	/// </summary>
	private static ActionProcBase Instance = null;
	public static ActionProcBase Create () 
	{
		if (Instance == null) {
			Instance = new ActionProcMoveToTarget ();
		}

		return Instance;
	}
	
	internal override Return DoTickNormal ( TacticsContext context )
	{
		HeroActor targetActor = context.OwnerActor.ActionTargetActor;

		if( context.OwnerActor.AmIAlive == false )
		{
			return Return.Failure;
		}

		// An actor that is barred from moving counts as done rather than failed.
		if( context.OwnerActor.Is( LimitedAction.Move ) )
		{
			return Return.Success;
		}

		if (targetActor == null || targetActor.AmIAlive == false ) {
			return Return.Failure;
		}

		if( GameInstance.IsActorStatusLogging )
		{
			context.DevActionProcState = "MoveToTarget:#" + targetActor.HeroData.InstanceID.ToString();
		}


		Vector3 actionActorPosition = context.OwnerActor.ActionTargetActor.Position;
		Vector3 ownerActorCurrentPos = context.OwnerActor.Position;

		if( context.SelectedSkill == null )
		{
			return Return.Failure;
		}

		float distanceLacking = HeroProcedure.GetDistanceLackingToTargetEnemy ( context.OwnerActor, context.OwnerActor.ActionTargetActor, SkillRangeProcedure.GetMaxDistanceOfSkillRange( context.SelectedSkill ) );
		
		// A shortfall smaller than one cell's diagonal counts as in range: the actor turns to face
		// the target and stops.
		if (distanceLacking < context.OwnerActor.ContainingLevel.LvRendering.BoxConnector.PropMatrix.diagonalSize) {
			context.OwnerActor.moveControl.ImmediateRotateAndStop (actionActorPosition);
			return Return.Success;
		}
		
		
		Vector3 distBetween = (actionActorPosition - ownerActorCurrentPos);
		Vector3 normalVector = distBetween.normalized;
		
		// For example, an owner at (0,0,0), a target at (10,0,0) and a shortfall of 6 give (6,0,0)
		// before snapping to its cell centre.
		Vector3 destinationPos = ( normalVector ) * distanceLacking + ownerActorCurrentPos;
		
		Vector3 exactPosition = context.OwnerActor.ContainingLevel.LvRendering.BoxConnector.PropMatrix.GetUnitCenterPosition( destinationPos );		
		
		// Running is preferred over walking, and an actor that can do neither ends with Success.
		if (ActorStateProcedure.IsRunnable (context.OwnerActor)) {
			context.OwnerActor.moveControl.SetRunDirectTargetPosition (exactPosition , false );
			return Return.Running;
		} else if (ActorStateProcedure.IsWalkable (context.OwnerActor)) {
			context.OwnerActor.moveControl.SetWalkDirectTargetPosition (exactPosition , false );
			return Return.Running;
		} else {
			//Actor cannot make a move
			return Return.Success;
		}
	}
	
	internal override Return DoTickEscapeToSafePositionInterruptHandler ( TacticsContext context )
	{
		context.ClearInterrupt ();
		context.OwnerActor.moveControl.Stop ();
		return Return.Failure;
	}
}
