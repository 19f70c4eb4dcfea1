/*
 * Holds only a looping flag for one level clip.
 */
namespace Inn.Network.API.Definitions.Spec
{
    public class LevelClipSpec
    {
        public bool IsLooping;
    }

}
