using UnityEngine;

/// <summary>
/// A sound that can be played: an AudioSource with its own volume.
/// </summary>
public class SoundSource : MonoBehaviour
{
    public AudioSource Source;

    [SerializeField]
    private float volume = 1.0f;

    /// <summary>
    /// Silenced by the sound settings
    /// </summary>
    public bool Muted;

    public bool IsPlaying { get; private set; }

    public float GetVolume()
    {
        return volume;
    }

    public void SetVolume(float value)
    {
        volume = Mathf.Clamp01(value);
    }

    public void PlayMusic()
    {
        if (Muted)
        {
            return;
        }

        IsPlaying = true;
    }

    public void PlayMusicAt(Vector3 position)
    {
        transform.position = position;
        PlayMusic();
    }

    public void PlayMusicOneShot()
    {
        if (Muted)
        {
            return;
        }

        // a one shot plays once and is not left playing
        IsPlaying = false;
    }

    public void PlayMusicOneShotAt(Vector3 position)
    {
        transform.position = position;
        PlayMusicOneShot();
    }

    public void StopMusic()
    {
        IsPlaying = false;
    }
}
