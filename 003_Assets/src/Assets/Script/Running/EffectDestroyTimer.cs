using UnityEngine;

public class EffectDestroyTimer : MonoBehaviour
{
}
