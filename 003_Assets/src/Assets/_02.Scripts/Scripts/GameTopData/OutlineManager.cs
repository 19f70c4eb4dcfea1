using UnityEngine;

/// <summary>
/// The scene object of the actors' outline rendering (ActorMaterialControl draws the outlines).
/// </summary>
public class OutlineManager : MonoBehaviour
{
}
