using UnityEngine;

public class OutlineManager : MonoBehaviour
{
}
