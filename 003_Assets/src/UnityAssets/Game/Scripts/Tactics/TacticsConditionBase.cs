using UnityEngine;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;


/// <summary>
/// This class represents the base "Condition" action for tactics.
/// Any tactics condition should extend this class.
/// </summary>
public class TacticsConditionBase
{
	public TacticsConditionBase()
	{
	}

	/// <summary>
	/// The base condition always fails, so its statement is always skipped.
	/// </summary>
	public virtual TacticsReturn Evaluate(TacticsContext context)
	{
		return TacticsReturn.Failed;
	}

	protected List<HeroActor> GetFriendActors(TacticsContext context)
	{
		LevelData oLevData = context.OwnerActor.ContainingLevel;
		// A Foe owner gets EnemyActors and an Ally owner gets FriendActors. Any other type returns
		// null.
		switch (context.OwnerActor.HeroData.FoeType)
		{
			case ActorFoeType.Foe:
				return oLevData.EnemyActors;
			case ActorFoeType.Ally:
				return oLevData.FriendActors;
		}
		return null;
	}

	protected void ChangeTarget(TacticsContext context, HeroActor newTarget)
	{
		context.OwnerActor.TargetChange(newTarget);
	}
}
