// Stand-in for Unity's textures (Texture, Texture2D, RenderTexture): plain objects that keep their size and settings.
// Nothing is drawn into them.
namespace UnityEngine
{
    public class Texture : Object
    {
        protected Texture() { }

        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }
        public int antiAliasing { get; set; } = 1;

        // Nothing was drawn into it, so there is nothing to discard or free.
        public void DiscardContents() { }
        public void Release() { }
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }
}
