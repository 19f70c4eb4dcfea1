// Holds a prefab a coroutine has read
public class PrefabContainer
{
    public UnityEngine.Object Prefab { get; private set; }

    public void Set(UnityEngine.Object prefab)
    {
        Prefab = prefab;
    }
}
