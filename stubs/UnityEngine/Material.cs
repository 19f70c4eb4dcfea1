// Stand-in for Unity (Material, Shader): a material keeps its shader and the properties set on it; a placeholder
// shader for any name. Nothing is drawn, so a material has exactly the properties set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, object> properties = new Dictionary<string, object>();

        internal Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Shader shader { get; set; }

        public bool HasProperty(string name) { return properties.ContainsKey(name); }

        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) { return Get<Color>(name); }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        private T Get<T>(string name)
        {
            object value;
            return properties.TryGetValue(name, out value) && value is T ? (T)value : default(T);
        }

        internal override Object CloneAsset() { return new Material(this); }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        private Shader() { }

        /// <summary>
        /// Any name gives a shader here, made on the first call and returned again on later calls;
        /// Unity returns null when it can't find a shader of that name.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!shaders.TryGetValue(name, out shader))
                shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }
}
