/*
 * Resolves a texture name through TextureSpec, loads the texture from the matching "texture"
 * bundle and sets it on a UITexture. SetTextureCoroutine throws for a null widget, then runs
 * GetTextureCoroutine with a TextureContainer. That coroutine waits in 0.1-second steps for
 * LoadPatchDone before loading, and it fills the container on both paths, with null when bundle
 * loading is off. UnloadTexture resolves the same spec name, so it unloads the bundle that was
 * loaded.
 */
using System.Collections;
using UnityEngine;

// 텍스쳐 리소스 매니저 
public class TextureResourceManager
{
    public IEnumerator SetTextureCoroutine(UITexture uiTexture, string textureName)
    {
        if (uiTexture == null)
        {
            throw new System.Exception("Null texture detected");
        }

        TextureContainer container = new TextureContainer();
        // The widget is released and updated only after the load finishes, so the old texture
        // stays on it while waiting.
        yield return GameInstance.Instance.ResourceManager.StartCoroutine(GetTextureCoroutine(container, textureName));
        uiTexture.ReleaseResource();
        uiTexture.mainTexture = container.Texture;
        uiTexture.MarkAsChanged();
        // Recorded under the caller's name, not the spec-resolved name.
        uiTexture.SetResource(UITextureType.Texture, textureName);
    }

    public IEnumerator GetTextureCoroutine(TextureContainer container, string textureName)
    {
        Texture targetTexture = null;
        // Resolved before the patch wait; both the bundle name and the asset name inside it use
        // this resolved name.
        string localTextureName = GameInstance.Instance.TextureSpec.GetTextureName(textureName);

        if (ResourceManager.LoadThroughAssetBundle)
        {
            while (!GameInstance.Instance.ResourceManager.LoadPatchDone)
            {
                yield return new WaitForSeconds(0.1f);
            }
            string bundleName = ResourceManager.GetTextureAssetName(localTextureName);
            AssetResource resource = new AssetResource();
            yield return
                GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.AssetResourceLoader.LoadAsset(resource, localTextureName, bundleName));
            targetTexture = resource.Asset as Texture;
        }
        container.Set(targetTexture);
    }

    public void UnloadTexture(string textureName)
    {
        string localTextureName = GameInstance.Instance.TextureSpec.GetTextureName(textureName);
        string bundleName = ResourceManager.GetTextureAssetName(localTextureName);
        GameInstance.Instance.AssetResourceLoader.UnloadAsset(bundleName, true);
    }
}
