/*
 * Creates, destroys and unloads hero actors for MemoryTest, keeps the spawned HeroActor instances
 * in a list, and updates the test's hero count after each change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MemoryTestActorControl
{
    private MemoryTest memoryTest;
    private List<HeroActor> list = new List<HeroActor>();

    public MemoryTestActorControl(MemoryTest test)
    {
        memoryTest = test;
    }

    public IEnumerator LoadHero(string name)
    {
        ActorContainer container = new ActorContainer();
        // Waits for CreateActor to finish before reading container.Actor.
        yield return memoryTest.StartCoroutine(GameInstance.Instance.ActorController.CreateActor(name, container));

        // The count rises before placement, so the first hero stands at z = 1 × 1.5 = 1.5 and the
        // second at z = 3.0.
        int heroCount = memoryTest.HeroCount;
        heroCount++;
        memoryTest.SetHeroCount(heroCount);

        HeroActor hero = container.Actor;
        hero.SetPosition(GetHeroPosition());
        hero.transform.localRotation = Quaternion.Euler(new Vector3(0, 180f, 0));

        list.Add(hero);
    }

    private Vector3 GetHeroPosition()
    {
        return new Vector3(0, 0, memoryTest.HeroCount * 1.5f);
    }

    public void RemoveHero(string name)
    {
        // Takes the first listed hero with that prefab name, so with duplicates each call removes
        // one; an unknown name changes nothing.
        HeroActor hero = list.Where(x => x.HeroActorSpec.PrefabName == name).FirstOrDefault();
        if (hero != null)
        {
            Object.Destroy(hero.gameObject);
            int heroCount = memoryTest.HeroCount;
            heroCount--;
            memoryTest.SetHeroCount(heroCount);
            list.Remove(hero);
        }
    }

    public void UnloadHero(string name)
    {
        // Releases the prefab, material and animation resources by name. The count stays the same,
        // but SetHeroCount still refreshes the memory text.
        GameInstance.Instance.PrefabResourceManager.UnloadPrefab(name, true);
        GameInstance.Instance.MaterialResourceManager.UnloadMaterial(name);
        GameInstance.Instance.AnimResourceManager.UnloadAnimation(name);

        memoryTest.SetHeroCount(memoryTest.HeroCount);
    }
}
