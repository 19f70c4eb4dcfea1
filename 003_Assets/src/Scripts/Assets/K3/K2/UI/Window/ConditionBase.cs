using UnityEngine;

public class ConditionBase : MonoBehaviour
{
}
