using UnityEngine;

public class AudioSourceCache : MonoBehaviour
{
}
