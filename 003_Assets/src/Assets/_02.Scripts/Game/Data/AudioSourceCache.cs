using UnityEngine;

/// <summary>
/// Shared pool of audio sources preloaded in the background and not used (GameInstance.AudioSourceCache).
/// </summary>
public class AudioSourceCache : MonoBehaviour
{
}
