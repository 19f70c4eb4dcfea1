// Stand-in for NGUI (UIAtlas): an atlas prefab keeping the material its sprites are drawn with; its texture is the
// material's. Atlases hold no sprite pixels here.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [SerializeField] private Material material;

    public Material spriteMaterial
    {
        get { return material; }
        set { material = value; }
    }

    public Texture texture
    {
        get { return material != null ? material.mainTexture : null; }
    }
}
