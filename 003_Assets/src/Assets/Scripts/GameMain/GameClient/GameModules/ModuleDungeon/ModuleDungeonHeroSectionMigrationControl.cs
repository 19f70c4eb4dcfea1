/*
 * Moves the friendly heroes of the current stage section into the next section. PrepareMigration
 * stores both sections and gives each hero a target point in the next level: the matching SpawnPc
 * connector by index, or a random spawn position when connectors run out. It then places every
 * hero, or the hero's relic when it has one, behind the next section, keeping the heroes' relative
 * spacing. MigrateHeroesBegin runs that preparation, waits until every dead hero has a relic, and
 * sends all of them running to their targets. WaitForHeroMigration must come after it, because it
 * polls against the same targets and re-registers each arriving hero in the next level. All
 * coroutines are hosted by the MonoBehaviour given to the constructor.
 */
using System.Collections;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class ModuleDungeonHeroSectionMigrationControl
{
    /// <summary>
    /// Subtracted from each hero's z after the section shift, so it raises z by 2.
    /// </summary>
    private const float zOffsetToHideFromCameraSight = -2f;
    private StageData currSection;
    private StageData nextSection;
    private List<HeroActor> actors;
    /// <summary>
    /// Target point per hero, rebuilt on every PrepareMigration and read by placement, running and
    /// the arrival check.
    /// </summary>
    private Dictionary<HeroActor, Vector3> targetPos = new Dictionary<HeroActor, Vector3>();
    private MonoBehaviour coroutineObj;

    public ModuleDungeonHeroSectionMigrationControl(MonoBehaviour obj)
    {
        this.coroutineObj = obj;
    }

    public void PrepareMigration(StageData curr, StageData next)
    {
        this.currSection = curr;
        this.nextSection = next;
        // The hero list comes from the current level and is used by every later step, including
        // arrival.
        this.actors = this.currSection.LevelData.FriendActors;
        this.InitTargetPositionObjects(this.nextSection.LevelData);
        this.LocateHeroOnStartPosition(this.nextSection.LevelData);
    }

    private void InitTargetPositionObjects(LevelData levelData)
    {
        this.targetPos.Clear();
        // Hero i takes the i-th SpawnPc connector. With 3 connectors and 5 heroes, heroes 3 and 4
        // get random spawn positions.
        List<GameObject> spawnPcPositions = levelData.LvRendering.BoxConnector.FindPositions(LevelActorConnectorType.SpawnPc);
        for (int i = 0; i < this.actors.Count; i++)
        {
            if (i < spawnPcPositions.Count)
            {
                this.targetPos[this.actors[i]] = spawnPcPositions[i].transform.position;
            }
            else
            {
                // NOTE 커넥터가 없는 경우 임의의 위치를 가진다.
                this.targetPos[this.actors[i]] = this.nextSection.LevelData.GenRandomSpawnPosition();
            }
        }
    }

    /// <summary>
    /// Shifts all targets by one z amount so the farthest target lands on the next section's origin
    /// z, then adds 2. Example: targets at z 8, 5 and 3 with the section at z 2 give a shift of 6,
    /// so the heroes stand at z 4, 1 and -1. The gaps between heroes stay 3 and 2.
    /// </summary>
    private void LocateHeroOnStartPosition(LevelData levelData)
    {
        // 시작하자마자 보이지 않도록 모든 영웅을 움직인다. 단, 영웅 간 상대적인 좌표는 그대로 유지해야 한다.
        float farthestZ = this.GetZofFarthesLocation();
        Vector3 nextSectionShift = levelData.LvRendering.transform.position;
        float xOffset = farthestZ - nextSectionShift.z;

        for (int i = 0; i < this.actors.Count; i++)
        {
            Vector3 heroPos = this.targetPos[this.actors[i]];
            heroPos.z -= xOffset;
            heroPos.z -= zOffsetToHideFromCameraSight; // z offset to hide from the camera's sight

            HeroActor hero = this.actors[i];
            // A hero with a relic is represented by the relic, so the relic is stopped and moved
            // instead of the hero.
            hero.HeroData.StopTactics();

            if (hero.HeroData.Relic == null)
            {
                hero.moveControl.Stop();
                hero.SetPosition(heroPos);
            }
            else
            {
                hero.HeroData.Relic.moveControl.Stop();
                hero.HeroData.Relic.SetPosition(heroPos);
            }
        }
    }

    /// <summary>
    /// The search starts from z 0, so the result is never below 0. If every target has negative z,
    /// it returns 0. On ties the later hero wins, with the same z.
    /// </summary>
    private float GetZofFarthesLocation()
    {
        Vector3 zeroVec = Vector3.zero;
        for (int i = 0; i < this.actors.Count; i++)
        {
            Vector3 position = this.targetPos[this.actors[i]];
            if (position.z >= zeroVec.z)
            {
                zeroVec = position;
            }
        }

        return zeroVec.z;
    }

    /// <summary>
    /// A dead hero blocks the sequence, polled every 0.1 s, until its relic exists. MakeAllHeroRun
    /// depends on that relic being set.
    /// </summary>
    private IEnumerator WaitForHeroDyingSequence()
    {
        for (int i = 0; i < this.actors.Count; i++)
        {
            HeroActor actor = this.actors[i];
            if (actor.AmIAlive == false)
            {
                while (actor.HeroData.Relic == null)
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
    }

    /// <summary>
    /// Living heroes run themselves. Dead ones move through their relic.
    /// </summary>
    private void MakeAllHeroRun()
    {
        for (int i = 0; i < this.actors.Count; i++)
        {
            HeroActor actor = this.actors[i];
            if (actor.AmIAlive == true)
            {
                actor.moveControl.SetRunDirectTargetPosition(this.targetPos[actor], false);
            }
            else
            {
                actor.HeroData.Relic.moveControl.SetRunDirectTargetPosition(this.targetPos[actor], false);
            }
        }
    }

    private Vector3 GetHeroesCurrentPosition(HeroActor actor)
    {
        if (actor.HeroData.Relic != null)
        {
            return actor.HeroData.Relic.Position;
        }

        return actor.Position;
    }

    private IEnumerator WaitUntilHerosReached()
    {
        List<HeroActor> actorsOnDestination = new List<HeroActor>();

        while (true)
        {
            for (int i = 0; i < this.actors.Count; i++)
            {
                HeroActor actor = this.actors[i];
                if (actorsOnDestination.Contains(actor))
                {
                    continue;
                }

                Vector3 pos = this.GetHeroesCurrentPosition(actor);
                // Unity's Vector3 equality is approximate, so a hero counts as arrived when within
                // a tiny distance of its target. Arrival is checked against the relic's position
                // when a relic exists.
                if (pos == this.targetPos[actor])
                {
                    actorsOnDestination.Add(actor);
                    // Each arrival is moved out of its old level and added to the next as a Friend
                    // exactly once, because actorsOnDestination skips heroes already handled.
                    actor.RemoveContainingLevel();
                    this.nextSection.LevelData.AddActor(actor, ActorFoeType.Friend, actor.gameObject);
                }
            }

            // With an empty hero list, this breaks on the first pass without waiting.
            if (actorsOnDestination.Count == this.actors.Count)
            {
                break;
            }

            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Must run before WaitForHeroMigration, which needs the targets and hero list set here.
    /// </summary>
    public IEnumerator MigrateHeroesBegin(StageData currSection, StageData nextSection)
    {
        this.PrepareMigration(currSection, nextSection);

        yield return this.coroutineObj.StartCoroutine(this.WaitForHeroDyingSequence());
        this.MakeAllHeroRun();
    }

    public IEnumerator WaitForHeroMigration()
    {
        yield return this.coroutineObj.StartCoroutine(this.WaitUntilHerosReached());
    }
}
