/*
 * Wraps a UI texture for item icons. Set loads the named texture through a coroutine hosted by the
 * resource manager, so the image may appear later. Clear sets the texture to null at once.
 */
using UnityEngine;

public class StandardIconItemIconTextureControl
{
    private UITexture itemIconTexture;

    public StandardIconItemIconTextureControl(UITexture texture)
    {
        itemIconTexture = texture;
    }

    public void Set(string itemName)
    {
        GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.ItemIconTextureResourceManager.SetTextureCoroutine(itemIconTexture, itemName));
    }

    public void Clear()
    {
        itemIconTexture.mainTexture = null;
    }
}
