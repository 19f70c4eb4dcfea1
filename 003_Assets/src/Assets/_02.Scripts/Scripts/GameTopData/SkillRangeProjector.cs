using UnityEngine;

public class SkillRangeProjector : MonoBehaviour
{
}
