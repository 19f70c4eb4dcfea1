using UnityEngine;

// Holds a texture a coroutine has read
public class TextureContainer
{
    public Texture Texture { get; private set; }

    public void Set(Texture texture)
    {
        Texture = texture;
    }
}
