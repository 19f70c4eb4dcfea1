using UnityEngine;

// Holds an audio clip a coroutine has read
public class AudioClipContainer
{
    public AudioClip AudioClip { get; private set; }

    public void Set(AudioClip audioClip)
    {
        AudioClip = audioClip;
    }
}
