using UnityEngine;

public class BattleEventManager : MonoBehaviour
{
}
