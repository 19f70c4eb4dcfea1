/*
 * Names a level actor's clip and whether that clip loops.
 */
namespace Inn.Network.API.Definitions.Spec
{
    public class LevelAnimSpec
    {
        public string LevelActorName;
        public string ClipName;

        // optional
        public bool   IsLoopping;
    }
}
