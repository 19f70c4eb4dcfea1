using UnityEngine;

public class ActorControl : MonoBehaviour
{
}
