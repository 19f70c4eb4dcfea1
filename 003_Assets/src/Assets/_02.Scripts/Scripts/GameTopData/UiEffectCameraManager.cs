using UnityEngine;

// The camera that draws the UI's effects; kept among the global objects.
public class UiEffectCameraManager : MonoBehaviour
{
}
