using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the animations of an actor (its legacy Animation component) for the actor's states.
/// </summary>
public abstract class ActorActionControl : MonoBehaviour
{
    /// <summary>
    /// Filled on first use. As long as GetComponent finds no Animation, it is asked again on each
    /// access.
    /// </summary>
    private Animation animationCache;
    /// <summary>
    /// Speeds saved by PauseAllAnimation, keyed by state name. ResumeAllAnimation restores them and
    /// then empties the map.
    /// </summary>
    private Dictionary<string, float> pausedSpeeds = new Dictionary<string, float>();

    protected Animation Animation
    {
        get
        {
            if (animationCache == null)
            {
                animationCache = GetComponent<Animation>();
            }

            return animationCache;
        }
    }

    /// <summary>
    /// Whether the animations are to be sampled now (an actor out of sight may stop animating).
    /// </summary>
    protected virtual bool IsActiveAnimatingState
    {
        get { return true; }
    }

    void LateUpdate()
    {
        if (Animation != null)
        {
            // Set every late update, so a change in IsActiveAnimatingState takes effect within one
            // frame.
            Animation.enabled = IsActiveAnimatingState;
        }
    }

    public bool IsExist(string aniName)
    {
        return Animation != null && Animation[aniName] != null;
    }

    public bool IsPlaying(string aniName)
    {
        return Animation != null && Animation.IsPlaying(aniName);
    }

    public void PlayAnimation(string aniName)
    {
        if (Animation == null)
            return;

        Animation.Play(aniName);
    }

    /// <summary>
    /// Resumes (true) or pauses (false) every animation.
    /// </summary>
    public void PlayAnimation(bool play)
    {
        if (play)
            ResumeAllAnimation();
        else
            PauseAllAnimation();
    }

    public void BlendAnimation(string aniName)
    {
        if (Animation == null)
            return;

        Animation.Blend(aniName);
    }

    public void CrossFadeAnimation(string aniName)
    {
        // The clip takes over from the others (the stand-in animation has no fading)
        PlayAnimation(aniName);
    }

    public void StopAnimation()
    {
        if (Animation == null)
            return;

        Animation.Stop();
    }

    public void PauseAllAnimation()
    {
        if (Animation == null)
            return;

        foreach (AnimationState state in Animation)
        {
            // Only the first pause saves a speed, so pausing twice keeps the real speed instead of
            // 0.
            if (!pausedSpeeds.ContainsKey(state.name))
            {
                pausedSpeeds[state.name] = state.speed;
            }
            state.speed = 0f;
        }
    }

    public void ResumeAllAnimation()
    {
        if (Animation == null)
            return;

        foreach (AnimationState state in Animation)
        {
            float speed;
            // States that weren't saved when paused keep their current speed.
            if (pausedSpeeds.TryGetValue(state.name, out speed))
            {
                state.speed = speed;
            }
        }

        pausedSpeeds.Clear();
    }

    /// <summary>
    /// Plays the clip on real time, so that it runs while the game time is slowed or stopped,
    /// and calls onFinished when it ends.
    /// </summary>
    public void PlayAnimationByRealTime(Actor actor, string aniName, System.Action onFinished, float fadeLength)
    {
        // Without this clip, onFinished is never called.
        if (Animation == null || Animation[aniName] == null)
            return;

        StartCoroutine(PlayAnimationByRealTimeCoroutine(aniName, onFinished));
    }

    private IEnumerator PlayAnimationByRealTimeCoroutine(string aniName, System.Action onFinished)
    {
        AnimationState state = Animation[aniName];
        float speed = state.speed;

        Animation.Play(aniName);

        // A state with no clip has length 0, so the loop is skipped and onFinished runs at once.
        float length = state.clip != null ? state.clip.length : 0f;
        float elapsed = 0f;
        // Ends after length / speed real seconds: a 2 s clip at speed 1 takes about 2 s, and at
        // speed 2 about 1 s.
        while (elapsed * speed < length)
        {
            // keep the clip at its speed whatever the time scale
            state.speed = Time.timeScale > 0f ? speed / Time.timeScale : speed;
            // With time scale 0.5 and speed 1, the state runs at 2, which is 1 in real time.
            elapsed += Time.unscaledDeltaTime;
            if (Time.timeScale <= 0f)
            {
                // scaled time is stopped, so move the clip to its time and sample it here
                state.time = elapsed * speed;
                Animation.Sample();
            }
            yield return null;
        }

        // Puts the original speed back so later plays aren't scaled.
        state.speed = speed;

        if (onFinished != null)
        {
            onFinished();
        }
    }
}
