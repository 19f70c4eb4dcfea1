// Stand-in for HOTween (Holoville.HOTween.HOTween): makes tweens and runs them. Its hidden instance, made on first use
// on a DontDestroyOnLoad GameObject, advances every running tween from its Update on the frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public class HOTween : MonoBehaviour
    {
        private static HOTween driver;
        private static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            return Add(new Tweener(p_target, p_duration, p_parms, false));
        }

        public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal)
        {
            return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));
        }

        public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal, bool p_isRelative, EaseType p_easeType, float p_delay)
        {
            var parms = new TweenParms().Prop(p_propName, p_endVal).Ease(p_easeType).Delay(p_delay);
            return Add(new Tweener(p_target, p_duration, parms, p_isRelative));
        }

        // Kills every tween; returns how many there were.
        public static int Kill()
        {
            int count = tweens.Count;
            tweens.Clear();
            return count;
        }

        internal static void Remove(Tweener tweener)
        {
            tweens.Remove(tweener);
        }

        private static Tweener Add(Tweener tweener)
        {
            tweens.Add(tweener);
            if (driver == null)
            {
                var go = new GameObject("HOTween");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                driver = go.AddComponent<HOTween>();
            }
            return tweener;
        }

        private void Update()
        {
            foreach (Tweener t in tweens.ToArray())
                if (tweens.Contains(t) && !t.Advance())
                    tweens.Remove(t);
        }
    }
}
