using UnityEngine;

public static class PropProcedure
{
    /// <summary>
    /// Creates a prop of the spec lying at pos in the level, held by no one; null when there is no such prop.
    /// </summary>
    public static PropActor GenUnattachedPropAt(PropActorSpec spec, Vector3 pos, Vector3 angle, LevelData lvData)
    {
        PropActor prop = GameInstance.Instance.ActorController.CreateProp(spec.UniqueName);
        if (prop == null)
            return null;

        prop.PropActorSpec = spec;
        prop.Init(GameInstance.Instance.EffectBase, pos, angle, lvData);
        return prop;
    }
}
