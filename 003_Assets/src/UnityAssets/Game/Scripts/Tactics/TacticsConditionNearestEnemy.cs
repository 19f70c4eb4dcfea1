using System.Collections.Generic;

/// <summary>
/// "NearestEnemy": holds when a live enemy of the actor is in its level, and makes the nearest one its target.
/// </summary>
public class TacticsConditionNearestEnemy : TacticsConditionBase
{
	public static TacticsConditionBase Parse(TacticsLexer lexer)
	{
		return new TacticsConditionNearestEnemy();
	}

	public override TacticsReturn Evaluate(TacticsContext context)
	{
		HeroActor owner = context.OwnerActor;
		List<HeroActor> enemies = owner.ContainingLevel.FindLiveEnemyFor(owner);
		if (enemies == null)
			return TacticsReturn.Failed;

		HeroActor nearest = null;
		float nearestDistance2 = float.MaxValue;
		for (int i = 0; i < enemies.Count; ++i)
		{
			float distance2 = HeroProcedure.GetDistance2Between(owner, enemies[i]);
			if (distance2 < nearestDistance2)
			{
				nearest = enemies[i];
				nearestDistance2 = distance2;
			}
		}

		if (nearest == null)
			return TacticsReturn.Failed;

		ChangeTarget(context, nearest);
		return TacticsReturn.Success;
	}
}
