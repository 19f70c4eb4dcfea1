// Stand-in for HOTween (Holoville.HOTween.TweenParms): what a tween moves and how (ease, delay, clock, callbacks).
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    /// <summary>
    /// HOTween's TweenParms also sets loops, speed-based timing, auto-kill and more, which this
    /// stub leaves out.
    /// </summary>
    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal EaseType easeType = EaseType.EaseOutQuad;
        internal float delay;
        internal Holoville.HOTween.UpdateType updateType = Holoville.HOTween.UpdateType.Update;
        internal TweenDelegate.TweenCallback onUpdate;
        internal TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string p_propName, object p_endVal)
        {
            props.Add(new KeyValuePair<string, object>(p_propName, p_endVal));
            return this;
        }

        public TweenParms Ease(EaseType p_easeType)
        {
            easeType = p_easeType;
            return this;
        }

        public TweenParms Delay(float p_delay)
        {
            delay = p_delay;
            return this;
        }

        public TweenParms UpdateType(UpdateType p_updateType)
        {
            updateType = p_updateType;
            return this;
        }

        public TweenParms OnUpdate(TweenDelegate.TweenCallback p_function)
        {
            onUpdate = p_function;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
        {
            onComplete = p_function;
            return this;
        }
    }
}
