// Stand-in for HOTween (Holoville.HOTween.Core.TweenDelegate): the callback type of TweenParms.OnUpdate/OnComplete.
namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}
