public class TextureContainer
{
}
