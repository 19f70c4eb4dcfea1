using UnityEngine;

public class SoundControl : MonoBehaviour
{
}
