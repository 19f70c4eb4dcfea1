/*
 * Collects HOTween tweeners so that a caller can stop all of them in one call.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine.UI;

namespace Assets._02.Scripts.System
{
    class MultipleTweenHelper
    {
        List<Tweener> tweenerList = new List<Tweener>();

        public void KillAll()
        {
            for (int i = 0; i < tweenerList.Count; ++i)
            {
                // Tweens that have already completed are not killed, but the list is emptied
                // either way, so any tweener is handled by at most one KillAll.
                if (!tweenerList[i].isComplete)
                {
                    tweenerList[i].Kill();
                }
            }

            tweenerList.Clear();
        }

        public void AddTweener(Tweener tweener)
        {
            tweenerList.Add(tweener);
        }
    }
}
