using UnityEngine;

public class LevelDataManager : MonoBehaviour
{
}
