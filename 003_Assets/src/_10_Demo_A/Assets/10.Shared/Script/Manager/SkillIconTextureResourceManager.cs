/*
 * Loads a skill icon texture from its "skillicon_texture" bundle and assigns it to a UITexture,
 * releasing the previous resource and marking the widget changed. A null widget throws before any
 * waiting. With bundle loading on, it waits in 0.1-second steps for LoadPatchDone, so the lookup
 * happens only after the patch flow has finished; with it off, the widget's texture is set to
 * null. UnloadTexture unloads the bundle for the same name.
 */
using System.Collections;
using UnityEngine;

// 텍스쳐를 설정하고 makeascale을 하지 않아서 발생하는 버그 해결을 위해서  별도로 분리함
public class SkillIconTextureResourceManager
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
            while (!GameInstance.Instance.ResourceManager.LoadPatchDone)
            {
                yield return new WaitForSeconds(0.1f);
            }

            string bundleName = ResourceManager.GetSkillIconTextureAssetName(textureName);
            AssetResource resource = new AssetResource();
            yield return GameInstance.Instance.ResourceManager.StartCoroutine(
                GameInstance.Instance.AssetResourceLoader.LoadAsset(resource, textureName, bundleName));
            targetTexture = resource.Asset as Texture;
        }

        uiTexture.ReleaseResource();
        uiTexture.mainTexture = targetTexture;
        uiTexture.MarkAsChanged();
        uiTexture.SetResource(UITextureType.SkillIcon, textureName);
    }

    public void UnloadTexture(string textureName)
    {
        string bundleName = ResourceManager.GetSkillIconTextureAssetName(textureName);
        GameInstance.Instance.AssetResourceLoader.UnloadAsset(bundleName, true);
    }
}
