using UnityEngine;

public class MainHeroDetailCameraController : MonoBehaviour
{
}
