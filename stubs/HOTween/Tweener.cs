// Stand-in for HOTween (Holoville.HOTween.Tweener): one tween that moves the named fields or properties of its target
// from their values when it starts (after its delay) to the end values, with its ease, and calls its callbacks.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class Tweener
    {
        private class Property
        {
            public MemberInfo Member;
            public Type Type;
            public object Start;
            public object End;
        }

        private readonly object target;
        private readonly float duration;
        private readonly TweenParms parms;
        private readonly bool isRelative;
        private readonly List<Property> properties = new List<Property>();
        private float elapsed;
        private bool started;

        public bool isComplete { get; private set; }

        internal Tweener(object target, float duration, TweenParms parms, bool isRelative)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
            this.isRelative = isRelative;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (KeyValuePair<string, object> prop in parms.props)
            {
                MemberInfo member = (MemberInfo)target.GetType().GetProperty(prop.Key, flags) ?? target.GetType().GetField(prop.Key, flags);
                if (member == null)
                    throw new ArgumentException("HOTween: " + target.GetType().Name + " has no field or property " + prop.Key);
                Type type = member is PropertyInfo ? ((PropertyInfo)member).PropertyType : ((FieldInfo)member).FieldType;
                object end = type == typeof(float) ? Convert.ToSingle(prop.Value) : prop.Value;
                // Only float, Vector3 and Quaternion members are tweened here, and any other type
                // throws NotSupportedException, unlike HOTween, whose plugins also tween types
                // such as Color and Vector2.
                if (type != typeof(float) && type != typeof(Vector3) && type != typeof(Quaternion) || end == null || end.GetType() != type)
                    throw new NotSupportedException("HOTween stand-in: cannot tween " + prop.Key + " of type " + type.Name + " to " + prop.Value);
                properties.Add(new Property { Member = member, Type = type, End = end });
            }
        }

        public void Kill()
        {
            HOTween.Remove(this);
        }

        // Moves the tween on by one frame; returns false once it has ended.
        internal bool Advance()
        {
            if (target is UnityEngine.Object && (UnityEngine.Object)target == null)
                return false;
            elapsed += parms.updateType == UpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
            if (elapsed < parms.delay)
                return true;
            try
            {
                if (!started)
                {
                    started = true;
                    foreach (Property p in properties)
                    {
                        p.Start = Get(p);
                        if (isRelative)
                            p.End = Add(p.Start, p.End);
                    }
                }
                float time = duration > 0f ? Math.Min((elapsed - parms.delay) / duration, 1f) : 1f;
                float eased = Ease.Apply(parms.easeType, time);
                foreach (Property p in properties)
                    Set(p, Lerp(p.Start, p.End, eased));
                if (parms.onUpdate != null)
                    parms.onUpdate();
                if (time < 1f)
                    return true;
                isComplete = true;
                if (parms.onComplete != null)
                    parms.onComplete();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return false;
        }

        private object Get(Property p)
        {
            return p.Member is PropertyInfo ? ((PropertyInfo)p.Member).GetValue(target) : ((FieldInfo)p.Member).GetValue(target);
        }

        private void Set(Property p, object value)
        {
            if (p.Member is PropertyInfo)
                ((PropertyInfo)p.Member).SetValue(target, value);
            else
                ((FieldInfo)p.Member).SetValue(target, value);
        }

        private static object Add(object a, object b)
        {
            if (a is float)
                return (float)a + (float)b;
            if (a is Vector3)
                return (Vector3)a + (Vector3)b;
            return (Quaternion)a * (Quaternion)b;
        }

        private static object Lerp(object a, object b, float t)
        {
            if (a is float)
                return (float)a + ((float)b - (float)a) * t;
            if (a is Vector3)
                return (Vector3)a + ((Vector3)b - (Vector3)a) * t;
            return Quaternion.SlerpUnclamped((Quaternion)a, (Quaternion)b, t);
        }
    }
}
