/*
 * Walks traded heroes out of the inn owner room and removes them from the game. SendHeores starts
 * one MoveToGate coroutine per hero, spaced 0.3 seconds apart for heroes that have actors, and
 * then polls until the finished count matches the started count. MoveToGate leads an actor out
 * through one of two doors at random, paths it to the dimension gate, plays a disappear effect and
 * removes the hero; a hero without an actor is removed at once. The two counters are the only
 * state these coroutines share.
 */
using Inn.Network.API.Definitions.Types;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MercenaryTradeEventHeroMoveControl
{
    /// <summary>
    /// Finds the room's door feature on first use and caches it for later heroes.
    /// </summary>
    LevelFeatureDoor DoorFeature
    {
        get
        {
            if (doorFeature == null)
            {
                var levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.InnOwnerRoom);
                doorFeature = levelData.LvRendering.GetFeature<LevelFeatureDoor>(LevelFeatureType.Door);
            }

            return doorFeature;
        }
    }

    private LevelFeatureDoor doorFeature;
    private int sendingHeroCount = 0;
    private int sentHeroCount = 0;

    public IEnumerator SendHeores(List<HeroData> heroes)
    {
        // Counters are reset per call, and each MoveToGate raises sentHeroCount once on either
        // path, so the wait below ends when every started hero is gone; an empty list skips both
        // loops.
        sendingHeroCount = heroes.Count;
        sentHeroCount = 0;
        for (int i = 0; i < sendingHeroCount; ++i)
        {
            var hero = heroes[i];
            GameInstance.Instance.StartCoroutine(MoveToGate(hero));
            if (hero.Actor != null)
            {
                yield return new WaitForSeconds(0.3f);
            }
        }

        while (sendingHeroCount > sentHeroCount)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    public IEnumerator MoveToGate(HeroData hero)
    {
        var actor = hero.Actor;
        if (actor == null)
        {
            sentHeroCount++;
            HeroProcedure.RemoveHero(hero);
            yield break;
        }

        var innOwnerRoom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.InnOwnerRoom);

        // Next() is never negative, so the index is 0 or 1 and picks the matching entries in
        // EventMains, DoorManagers and EventInits.
        int doorIndex = GameInstance.Instance.RandomGenerator.Next() % 2;
        // The actor is moved into the room at the chosen door, the door opens, the actor runs
        // straight to the door's start point, and the door closes only after it arrives.
        actor.RemoveContainingLevel();
        innOwnerRoom.AddActor(actor, actor.HeroData.FoeType, DoorFeature.EventMains[doorIndex].gameObject);
        DoorFeature.DoorManagers[doorIndex].RequestOpenDoor(actor);
        var doorInitPos = DoorFeature.EventInits[doorIndex].transform.position;
        actor.moveControl.SetRunDirectTargetPosition(doorInitPos);
        while (actor.moveControl.isMoving)
        {
            yield return new WaitForSeconds(0.05f);
        }
        DoorFeature.DoorManagers[doorIndex].RequestCloseDoor(actor);

        var gatePos = (innOwnerRoom.LvRendering as InnOwnerRoom_01_Actor).DimensionGatePos.transform.position;
        PathFinderTicket pathFinderTicket = null;
        // A pending path request returns a ticket; handing it back each frame repeats the request
        // until null comes back and the path is set.
        pathFinderTicket = actor.moveControl.SetRunTargetPosition(gatePos, pathFinderTicket);
        while (pathFinderTicket != null)
        {
            yield return null;
            pathFinderTicket = hero.Actor.moveControl.SetRunTargetPosition(gatePos, pathFinderTicket);
        }

        while (actor.moveControl.isMoving)
        {
            yield return new WaitForSeconds(0.05f);
        }

        // The effect and removal happen only after arrival, and the count is raised last so
        // SendHeores keeps waiting until the hero is gone.
        EffectProcedure.CreateDisappearEffect(actor.Position);
        HeroProcedure.RemoveHero(hero);
        sentHeroCount++;
    }
}
