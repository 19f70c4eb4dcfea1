// Stand-in for Unity's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, Mesh): plain objects that keep
// their materials and mesh. A renderer or filter without art gets a blank placeholder, as for the art of a prefab.
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = { new Material() };
        private bool instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); instanced = false; }
        }

        public Material material
        {
            get { return materials.FirstOrDefault(); }
            set { sharedMaterial = value; }
        }

        // As Unity does, the renderer gets its own copies of its materials the first time they are asked for.
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    m_Materials = m_Materials.Select(m => m == null ? null : new Material(m)).ToArray();
                    instanced = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        private bool instanced;

        // Like a renderer's material, the filter's own copy of its mesh.
        public Mesh mesh
        {
            get
            {
                if (!instanced)
                {
                    m_Mesh = m_Mesh == null ? new Mesh() : (Mesh)m_Mesh.CloneAsset();
                    instanced = true;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; instanced = true; }
        }
    }

    public class Mesh : Object
    {
        private Color[] colorsValue = new Color[0];

        public Color[] colors
        {
            get { return (Color[])colorsValue.Clone(); }
            set { colorsValue = value == null ? new Color[0] : (Color[])value.Clone(); }
        }
    }
}
