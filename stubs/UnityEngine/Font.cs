// Stand-in for Unity (UnityEngine.Font): a placeholder font asset; nothing is drawn.
namespace UnityEngine
{
    public sealed class Font : Object { }
}
