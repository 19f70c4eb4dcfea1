// Stand-in for NGUI (UIRoot): the root of the UI hierarchy; the game only holds it in a field.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
