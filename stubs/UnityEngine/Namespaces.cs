// Stand-in for Unity's UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: some scripts name them in a using
// line but call nothing of them. A namespace exists only with a type in it, so each holds one small type of the real one.
namespace UnityEngine.UI
{
    public interface IMaskable
    {
        void RecalculateMasking();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
}
