/*
 * Moves heroes into and out of the bedroom for resting. SendHeroToRest respawns a bed-holding
 * hero's actor in the bedroom and, once its entry tactics finish, interrupts it toward a safe
 * position. StopResting interrupts the actor and has the bed manager release the bed.
 */
using System.Collections;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public static class BedProcedure
{
    /// <summary>
    /// Does nothing for a hero without a bed, since Reserve must already have linked the two.
    /// </summary>
    public static IEnumerator SendHeroToRest(HeroData hero)
    {
        if (hero.UsingBed == null)
        {
            yield break;
        }

        var bedroom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Bedroom);

        if (hero.Actor != null)
        {
            EffectProcedure.CreateDisappearEffect(hero.Actor.Position);
            HeroProcedure.HideHero(hero.Actor);
            HeroProcedure.RemoveHeroActorOnly(hero);
        }

        // The existing actor is removed first so the spawn creates a fresh one inside the bedroom
        // level.
        yield return GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.HeroSpawnManager.SpawnHero(hero, bedroom, true, true));

        // Waits frame by frame while the new actor runs its entry tactics, and gives up if the bed
        // was released meanwhile.
        while (hero.Actor.Tactics.isTheSameTactics("NewlyActivatedHeroFromLeft"))
        {
            // hero is maybe exit from inn
            if (hero.UsingBed == null)
            {
                yield break;
            }

            yield return null;
        }

        // hero is maybe exit from inn
        if (hero.UsingBed == null)
        {
            yield break;
        }

        hero.Actor.Tactics.SetInterrupt(TacticsContext.InterruptFlagType.EscapeToSafePosition, "BedroomUser");
    }

    /// <summary>
    /// The interrupt is skipped when the hero has no actor, but the bed is released in either case.
    /// </summary>
    public static void StopResting(HeroData hero)
    {
        if (hero.Actor != null)
        {
            hero.Actor.Tactics.SetInterrupt(TacticsContext.InterruptFlagType.EscapeToSafePosition, "InnLeaving");
        }
        GameInstance.Instance.BedManager.LeaveTheBed(hero);
    }
}
