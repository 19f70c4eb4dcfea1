/// <summary>
/// A row of the hero actor prefab table: the prefab an actor is built from.
/// </summary>
public class HeroActorPrefabSpec
{
    /// <summary>
    /// Actor key of the row. PrefabName is the prefab it's built from.
    /// </summary>
    public string ActorUniqueName;
    public string PrefabName;
}
