using UnityEngine;

// Holds a material a coroutine has read
public class MaterialContainer
{
    public Material Material { get; private set; }

    public void Set(Material material)
    {
        Material = material;
    }
}
