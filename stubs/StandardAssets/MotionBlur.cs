// Stand-in for Unity's Standard Assets image effect MotionBlur: a camera script that keeps its settings (no rendering).
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
    public float blurAmount = 0.8f;
}
