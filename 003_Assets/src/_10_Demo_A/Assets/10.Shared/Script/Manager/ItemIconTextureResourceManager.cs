/*
 * Puts an item icon texture from its bundle onto a UI texture, waiting first until the patch has
 * loaded.
 */
using System.Collections;
using UnityEngine;

// Item icon texture resource manager
public class ItemIconTextureResourceManager
{
    public IEnumerator SetTextureCoroutine(UITexture uiTexture, string textureName)
    {
        Texture targetTexture = null;

        if (uiTexture == null)
        {
            throw new System.Exception("Null texture detected");
        }

        if (ResourceManager.LoadThroughAssetBundle)
        {
            // Polls every 0.1 s until the resource manager reports the patch done.
            while (!GameInstance.Instance.ResourceManager.LoadPatchDone)
            {
                yield return new WaitForSeconds(0.1f);
            }

            string bundleName = ResourceManager.GetItemIconTextureAssetName(textureName);
            AssetResource resource = new AssetResource();
            yield return GameInstance.Instance.ResourceManager.StartCoroutine(
                GameInstance.Instance.AssetResourceLoader.LoadAsset(resource, textureName, bundleName));
            targetTexture = resource.Asset as Texture;
        }

        // The previous texture is released before the new one is set. When bundles are off, the
        // texture becomes null.
        uiTexture.ReleaseResource();
        uiTexture.mainTexture = targetTexture;
        uiTexture.MarkAsChanged();
    }
}
