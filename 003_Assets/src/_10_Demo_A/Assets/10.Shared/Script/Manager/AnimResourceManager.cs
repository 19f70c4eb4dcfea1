public class AnimResourceManager
{
}
