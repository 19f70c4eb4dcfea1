using UnityEngine;

public class CameraManager : MonoBehaviour
{
}
