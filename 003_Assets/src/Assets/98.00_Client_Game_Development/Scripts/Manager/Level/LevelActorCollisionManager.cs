/*
 * Pushes living friend and enemy heroes apart on every physics step in combat-type levels. It
 * checks each pair, measures how much the two overlap, and passes a push vector to each actor's
 * moveControl. Push strength depends on whether each actor is moving and whether the pair shares a
 * team.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Types;

public class LevelActorCollisionManager : MonoBehaviour
{
    public LevelActor levelActor;
    /// <summary>
    /// Scratch list refilled each step. It is cleared before the early return, so actors from an
    /// earlier step never linger.
    /// </summary>
    private List<HeroActor> actors = new List<HeroActor>();

    private float checkTime = 0.0f;
    private void FixedUpdate()
    {
        if(levelActor == null || levelActor.LvData == null) {
            return;
        }
        if (levelActor.LvData.IsBattleDungeonLevel || levelActor.LvData.IsScenarioDungeonLevel || levelActor.LvData.IsLevelForCombat)
        {
            actors.Clear();
            if(levelActor.LvData.FriendActors.Count <= 0 && levelActor.LvData.EnemyActors.Count <= 0) {
                return;
            }
            actors.AddRange(levelActor.LvData.FriendActors);
            actors.AddRange(levelActor.LvData.EnemyActors);

            // Widens a moving actor's radius. It is reset for each pair, because a friend-friend
            // pair lowers it to 0.7.
            float distanceModifier = 1.5f;

            for (int i = 0; i < actors.Count; i ++) {
                HeroActor dummyActor = actors[i];
                if(dummyActor.AmIAlive == false) {
                    continue;
                }
                // Starting j at i + 1 visits each unordered pair once, and both actors get their
                // push in that one visit.
                for (int j = i + 1; j < actors.Count; j++) {
                    HeroActor otherActor = actors[j];
                    if(otherActor.AmIAlive == false) {
                        continue;
                    }

                    bool is_same_team = (otherActor.HeroData.FoeType == dummyActor.HeroData.FoeType);
                    distanceModifier = 1.5f;
                    if (is_same_team && dummyActor.HeroData.FoeType == ActorFoeType.FRIEND) {
                        distanceModifier = 0.7f;
                    }

                    // Takes the square root of GetDistance2Between, treating that value as a
                    // squared distance.
                    float currentDistance = (float)Math.Sqrt(HeroProcedure.GetDistance2Between(dummyActor, otherActor));
                    if (currentDistance > 5f) {//early termination to avoid meaningless calculation
                        continue;
                    }

                    //Radius for checking collision and kinds of work

                    float hitbox_distance = 0.0f;//Calculate penetration area by using this.
                    // The contact distance is the sum of both body radii, each scaled by
                    // distanceModifier only if that actor moves. With radius 0.5, two moving
                    // friends give 0.35 + 0.35 = 0.7, and a moving friend with a moving enemy
                    // gives 0.75 + 0.75 = 1.5.
                    if (otherActor.moveControl.isMoving) {
                        hitbox_distance += otherActor.HeroActorSpec.BodyRadius * distanceModifier;
                    } else {
                        hitbox_distance += otherActor.HeroActorSpec.BodyRadius;
                    }

                    if (dummyActor.moveControl.isMoving) {
                        hitbox_distance += dummyActor.HeroActorSpec.BodyRadius * distanceModifier;
                    } else {
                        hitbox_distance += dummyActor.HeroActorSpec.BodyRadius;
                    }

                    // This is positive only when the actors are closer than the contact distance,
                    // and it reaches 1 when they share a spot. With a contact distance of 0.7 and
                    // a distance of 0.35, it is 0.5.
                    float penetrationArea = (hitbox_distance - currentDistance) / hitbox_distance; //Main value

                    bool is_dummy_moving = dummyActor.moveControl.isMoving;
                    bool is_other_moving = otherActor.moveControl.isMoving;

                    if (penetrationArea > 0f) {
                        // The push points from dummyActor to otherActor on the horizontal plane
                        // and has length penetrationArea. If both stand on the same spot,
                        // Normalize gives a zero vector, so no push is applied.
                        Vector3 movingDistance = otherActor.transform.position - dummyActor.transform.position;
                        movingDistance.y = 0f;
                        movingDistance.Normalize();
                        movingDistance *= penetrationArea;
                        // When both actors move, each is pushed away at full strength, whatever
                        // their teams.
                        if (is_dummy_moving && is_other_moving) {                            
                            dummyActor.moveControl.AddInfluenceVector(-1f * movingDistance);
                            otherActor.moveControl.AddInfluenceVector(movingDistance);
                        } else if (is_dummy_moving || is_other_moving) {
                            // With one actor moving, only same-team pairs react: the mover takes
                            // the full push and the idle actor 0.006 of it. Opposing teams get no
                            // push.
                            if (is_same_team) {
                                //not affect to idle actor, but little bit affect
                                if (is_dummy_moving) {
                                    dummyActor.moveControl.AddInfluenceVector(-1f * movingDistance);
                                } else {
                                    dummyActor.moveControl.AddInfluenceVector(-0.006f * movingDistance);
                                }

                                if (is_other_moving) {
                                    otherActor.moveControl.AddInfluenceVector(movingDistance);
                                } else {
                                    otherActor.moveControl.AddInfluenceVector(0.006f * movingDistance);
                                }                                
                            }
                        } else {
                            // When neither moves, only same-team pairs are nudged, each by 0.003
                            // of the push.
                            if (is_same_team) {
                                //not affect to idle actor
                                if (otherActor.HeroData.FoeType == ActorFoeType.FRIEND) {
                                    dummyActor.moveControl.AddInfluenceVector(-0.003f * movingDistance);
                                    otherActor.moveControl.AddInfluenceVector(0.003f * movingDistance);
                                } else {
                                    dummyActor.moveControl.AddInfluenceVector(-0.003f * movingDistance);
                                    otherActor.moveControl.AddInfluenceVector(0.003f * movingDistance);
                                }                                
                            }
                        }
                    }
                }
            }
        }
    }
}
