/*
 * Spins TargetSprite around one local axis, completing a full turn every SecondsInRotation
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class UiSpriteAutoRotator : MonoBehaviour
{
    public UISprite TargetSprite;

    public enum Direction
    {
        X,
        Y,
        Z
    }
    // To which axis to rotate
    public Direction RotateDirection = Direction.Z;

    public float SecondsInRotation = 1.0f;

    void Update()
    {
        // RotateSprite never yields before it ends, so each frame's call runs to completion at
        // once and adds one frame's step.
        StartCoroutine(RotateSprite());
    }

    IEnumerator RotateSprite()
    {
        // Don't try to rotate missing sprite
        if (TargetSprite == null)
        {
            yield break;
        }
        float timeDelta = Time.deltaTime;
        // One complete rotation is 360 degrees
        float incrementInDegree = (360.0f * timeDelta) / SecondsInRotation;
        Vector3 curRotation = TargetSprite.transform.localRotation.eulerAngles;
        // Rotate to desired direction
        switch (RotateDirection)
        {
            case Direction.X:
                curRotation.x += incrementInDegree;
                break;
            case Direction.Y:
                curRotation.y += incrementInDegree;
                break;
            case Direction.Z:
                curRotation.z += incrementInDegree;
                break;
        }

        TargetSprite.transform.localRotation = Quaternion.Euler(curRotation);
    }
}
