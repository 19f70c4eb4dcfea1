using UnityEngine;

/// <summary>
/// Points the materials of an object loaded from an asset bundle at this player's shaders of the same names
/// (a bundle's materials keep references to the shaders of the build that made the bundle).
/// </summary>
public static class ActorMaterailShaderRestoreProcedure
{
    public static void RestoreShader(GameObject target)
    {
        Renderer[] renderers = target.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; ++i)
        {
            Material[] materials = renderers[i].sharedMaterials;
            for (int j = 0; j < materials.Length; ++j)
            {
                if (materials[j] == null || materials[j].shader == null)
                    continue;

                materials[j].shader = Shader.Find(materials[j].shader.name);
            }
        }
    }
}
