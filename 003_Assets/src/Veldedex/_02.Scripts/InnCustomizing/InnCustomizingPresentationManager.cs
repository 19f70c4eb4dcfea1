using UnityEngine;

public class InnCustomizingPresentationManager : MonoBehaviour
{
}
