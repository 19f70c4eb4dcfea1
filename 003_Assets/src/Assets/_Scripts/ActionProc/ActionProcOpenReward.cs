/*
 * Triggers the level's reward prop by calling EndBegin on it, and fails when there is none; an
 * interrupt clears the interrupt and fails.
 */
using UnityEngine;

public class ActionProcOpenReward : ActionProcBase
{

	public ActionProcOpenReward ()
	{

	}

	internal override Return DoTickNormal ( TacticsContext context )
	{
		PropActor rewardProps = context.OwnerActor.ContainingLevel.RewardProp;

		if (rewardProps == null) {
			return Return.Failure;
		} else {
			rewardProps.actionControl.EndBegin();
		}

		return Return.Success;
	}

	internal override Return DoTickEscapeToSafePositionInterruptHandler ( TacticsContext context )
	{
		context.ClearInterrupt ();

		return Return.Failure;
	}
}
