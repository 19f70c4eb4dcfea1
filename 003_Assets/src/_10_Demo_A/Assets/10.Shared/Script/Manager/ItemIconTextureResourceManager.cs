public class ItemIconTextureResourceManager
{
}
