// Holds one asset read from an asset bundle
public class AssetResource
{
    /// <summary>
    /// Null until a loader fills it. Callers cast it to the type they need.
    /// </summary>
    public UnityEngine.Object Asset;
}
