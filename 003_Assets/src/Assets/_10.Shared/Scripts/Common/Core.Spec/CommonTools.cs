using UnityEngine;

public static class CommonTools
{
    public static class TextAsset
    {
        /// <summary>
        /// Loads a text asset: from the ones the patch brought (TextAssetManager) when fromPatch is set, else from Resources.
        /// </summary>
        public static UnityEngine.TextAsset Load(string path, bool fromPatch)
        {
            UnityEngine.TextAsset asset = fromPatch ? TextAssetManager.Instance.Find(path) : null;
            if (asset == null)
                asset = Resources.Load<UnityEngine.TextAsset>(path);
            if (asset == null)
                Debug.LogError("No text asset: " + path);
            return asset;
        }
    }
}
