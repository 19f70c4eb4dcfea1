public class FaceIconTextureResourceManager
{
}
