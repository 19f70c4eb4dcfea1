// Stand-in for Unity's legacy animation (Animation, AnimationState, AnimationClip): an Animation keeps its clips by
// name and which of them play. A clip plays from Play or Blend for its length at the state's speed (for good if it
// loops) or until Stop; nothing is animated. A placeholder clip has no keys, so its length is 0.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IEnumerable
    {
        [SerializeField] private List<AnimationState> m_States = new List<AnimationState>();
        [SerializeField] private WrapMode m_WrapMode = WrapMode.Default;
        [SerializeField] private AnimationCullingType m_CullingType = AnimationCullingType.BasedOnRenderers;

        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        public AnimationCullingType cullingType { get { return m_CullingType; } set { m_CullingType = value; } }

        public AnimationState this[string name] { get { return m_States.FirstOrDefault(s => s.name == name); } }

        public IEnumerator GetEnumerator() { return m_States.ToList().GetEnumerator(); }

        public bool isPlaying { get { return m_States.Any(IsPlaying); } }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && IsPlaying(state);
        }

        private bool IsPlaying(AnimationState state)
        {
            if (!state.playing)
                return false;
            WrapMode mode = state.wrapMode != WrapMode.Default ? state.wrapMode : m_WrapMode;
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
                return true;
            float length = state.clip != null ? state.clip.length : 0f;
            return (Time.time - state.startTime) * state.speed < length;
        }

        // Plays the clip alone, as Unity's default play mode stops the others.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
                return false;
            foreach (AnimationState other in m_States)
                other.playing = false;
            Start(state);
            return true;
        }

        // Plays the clip beside the others; one already playing goes on.
        public void Blend(string animation)
        {
            AnimationState state = this[animation];
            if (state != null && !IsPlaying(state))
                Start(state);
        }

        public void Stop()
        {
            foreach (AnimationState state in m_States)
                state.playing = false;
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            if (state != null)
                state.playing = false;
        }

        public void Rewind(string name)
        {
            AnimationState state = this[name];
            if (state != null)
                state.startTime = Time.time;
        }

        private static void Start(AnimationState state)
        {
            state.playing = true;
            state.startTime = Time.time;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state != null ? state.clip : null;
        }

        public int GetClipCount() { return m_States.Count; }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            m_States.Add(new AnimationState { name = newName, clip = clip });
        }

        public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }

        // Puts the states' clips on the object at their time: a placeholder clip has no keys to put.
        public void Sample() { }
    }

    [Serializable]
    public sealed class AnimationState
    {
        [SerializeField] private string m_Name;
        [SerializeField] private AnimationClip m_Clip;
        [SerializeField] private float m_Speed = 1f;
        [SerializeField] private WrapMode m_WrapMode = WrapMode.Default;
        internal bool playing;
        internal float startTime;

        public string name { get { return m_Name; } set { m_Name = value; } }
        public AnimationClip clip { get { return m_Clip; } internal set { m_Clip = value; } }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        /// <summary>
        /// This is a plain value here, apart from startTime. In Unity it is the playing time, and
        /// setting it seeks.
        /// </summary>
        public float time { get; set; }
    }

    public class AnimationClip : Object
    {
        public float length { get { return 0f; } }

        // A placeholder clip has no keys to put on the object.
        public void SampleAnimation(GameObject go, float time) { }
    }

    // The controller asset of an Animator; the scripts only look for it among the loaded objects.
    public class RuntimeAnimatorController : Object { }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1,
    }
}
