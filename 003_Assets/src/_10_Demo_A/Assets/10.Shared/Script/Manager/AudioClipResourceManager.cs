public class AudioClipResourceManager
{
}
