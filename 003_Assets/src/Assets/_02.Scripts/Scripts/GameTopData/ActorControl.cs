/*
 * Builds hero actors in steps that each wait on a resource manager. The spec is looked up by name,
 * then the prefab is fetched into a PrefabContainer, with a resource path as fallback. After that
 * the materials are swapped in and animation clips are added. CreateActor is a coroutine, so the
 * caller runs it with StartCoroutine and reads the container afterward; the container receives the
 * actor only after every step has finished. Props come straight from a resource path, with none of
 * these steps. The unload methods release resources by the prefab name that was used to load them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Creates the hero and prop actors from their prefabs (with their materials and animations),
/// and unloads those resources again.
/// </summary>
public class ActorControl : MonoBehaviour
{
    /// <summary>
    /// Creates the hero actor of the actor spec; the actor is in the container when done.
    /// </summary>
    public IEnumerator CreateActor(string actorUniqueName, ActorContainer container)
    {
        HeroActorSpec actorSpec = GameInstance.Instance.HeroActorSpec.FindByName(actorUniqueName);
        string prefabName = actorSpec.PrefabName;
        // For example, a prefab named "Knight" gives the set name "Knight_" followed by
        // CharacterPrefabSetName.
        string setName = prefabName + "_" + ClientConstants.CharacterPrefabSetName;

        PrefabContainer prefabContainer = new PrefabContainer();
        // The last argument is the asset path built from the editor location, the prefab folder
        // and the set name.
        yield return StartCoroutine(GameInstance.Instance.PrefabResourceManager.GetPrefab(
            prefabName,
            setName,
            prefabContainer,
            ClientConstants.CharacterActorPrefabLocationForEditor + prefabName + "/" + setName + ".prefab"));

        HeroActor actor;
        if (prefabContainer.Prefab != null)
        {
            actor = CommonProcedure.CreateInstance<HeroActor>(prefabContainer.Prefab);
        }
        else
        {
            // When the resource manager gave no prefab, the actor is instantiated from the path
            // "Character/<prefab>/<set name>".
            actor = CommonProcedure.CreateInstance<HeroActor>("Character/" + prefabName + "/" + ClientConstants.CharacterPrefabSetName);
        }

        // On failure the container is left untouched, so its Actor keeps its previous value, which
        // is null for a fresh container.
        if (actor == null)
        {
            gartaVel.Engine.Log.LoggerLT.Error("[ActorControl] Failed to create actor : " + actorUniqueName);
            yield break;
        }

        actor.HeroActorSpec = actorSpec;
        actor.gameObject.name = prefabName;

        // Each step is waited on before the next, so animation clips are added only after every
        // material lookup has finished.
        yield return StartCoroutine(RestoreMaterialsForLevel(actor.gameObject, prefabName));
        yield return StartCoroutine(InitializeAnimation(actor.gameObject, prefabName));

        // Set last, so a non-null Actor means the materials and animations are already in place.
        container.Actor = actor;
    }

    /// <summary>
    /// Creates the prop actor of the prop spec, or null when there is no such prop.
    /// </summary>
    public PropActor CreateProp(string propUniqueName)
    {
        PropActor prop = CommonProcedure.CreateInstance<PropActor>("Prop/" + propUniqueName + "/" + ClientConstants.CharacterPrefabSetName);
        if (prop == null)
        {
            return null;
        }

        prop.gameObject.name = propUniqueName;
        return prop;
    }

    /// <summary>
    /// Puts back the materials of the object's renderers, which the asset bundles hold apart.
    /// </summary>
    public IEnumerator RestoreMaterialsForLevel(GameObject target, string assetName)
    {
        // Passing true includes renderers on inactive children.
        Renderer[] renderers = target.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; ++i)
        {
            // Unity returns a copy of the array here, so the edits below reach the renderer only
            // through the assignment after the inner loop.
            Material[] materials = renderers[i].sharedMaterials;
            if (materials == null)
                continue;

            for (int j = 0; j < materials.Length; ++j)
            {
                if (materials[j] == null)
                    continue;

                // Each material is fetched by name and waited on one at a time, from
                // MaterialLocation + assetName + "/" + name + ".mat".
                MaterialContainer matContainer = new MaterialContainer();
                yield return StartCoroutine(GameInstance.Instance.MaterialResourceManager.GetMaterial(
                    matContainer,
                    materials[j].name,
                    ClientConstants.MaterialLocation + assetName + "/" + materials[j].name + ".mat"));

                // When the lookup finds nothing, the material already on the renderer stays.
                if (matContainer.Material != null)
                {
                    materials[j] = matContainer.Material;
                }
            }

            renderers[i].sharedMaterials = materials;
        }
    }

    private IEnumerator InitializeAnimation(GameObject target, string setName)
    {
        // Nothing is added unless resources load through asset bundles.
        if (!ResourceManager.LoadThroughAssetBundle)
            yield break;

        Animation animation = target.GetComponent<Animation>();
        if (animation == null)
        {
            animation = target.AddComponent<Animation>();
        }

        // Clips are fetched only for an Animation with no clips, so clips already on the prefab
        // are kept and never doubled.
        if (animation.GetClipCount() == 0)
        {
            List<AnimationClip> clipList = new List<AnimationClip>();
            yield return StartCoroutine(GameInstance.Instance.AnimResourceManager.GetAnimations(setName, clipList));
            foreach (AnimationClip clip in clipList)
            {
                if (clip != null)
                {
                    // Each clip is registered under its own name, and null entries are skipped.
                    animation.AddClip(clip, clip.name);
                }
            }
        }
    }

    public void UnloadPrefabs(string prefabName)
    {
        GameInstance.Instance.PrefabResourceManager.UnloadPrefab(prefabName, false);
    }

    public void UnloadMaterials(GameObject target, string prefabName)
    {
        GameInstance.Instance.MaterialResourceManager.UnloadMaterial(prefabName);
    }

    public void UnloadAnimations(string prefabName)
    {
        GameInstance.Instance.AnimResourceManager.UnloadAnimation(prefabName);
    }
}
