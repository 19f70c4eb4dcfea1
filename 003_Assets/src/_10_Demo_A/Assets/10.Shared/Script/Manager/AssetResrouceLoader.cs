public class AssetResrouceLoader
{
}
