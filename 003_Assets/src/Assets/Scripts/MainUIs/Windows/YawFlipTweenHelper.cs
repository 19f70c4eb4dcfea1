using System;
using System.Collections;
using UnityEngine;

// Flips its object like a card around the vertical axis: edge-on at the half, where the face is updated, then back
// facing the viewer. Removes itself when done.
public class YawFlipTweenHelper : MonoBehaviour
{
    public void FlipUpdateFrom(float flipTime, float delay, Action<Transform> onHalfFlipped, Action<Transform> onFlipped)
    {
        StartCoroutine(Flip(flipTime, delay, onHalfFlipped, onFlipped));
    }

    private IEnumerator Flip(float flipTime, float delay, Action<Transform> onHalfFlipped, Action<Transform> onFlipped)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        Transform transformCache = transform;
        Quaternion baseRotation = transformCache.localRotation;
        float halfTime = flipTime / 2f;

        // face to edge-on
        for (float elapsed = 0f; elapsed < halfTime; elapsed += Time.deltaTime)
        {
            transformCache.localRotation = baseRotation * Quaternion.Euler(0f, 90f * elapsed / halfTime, 0f);
            yield return null;
        }

        if (onHalfFlipped != null)
        {
            onHalfFlipped(transformCache);
        }

        // edge-on (from the other side) back to face
        for (float elapsed = 0f; elapsed < halfTime; elapsed += Time.deltaTime)
        {
            transformCache.localRotation = baseRotation * Quaternion.Euler(0f, -90f + 90f * elapsed / halfTime, 0f);
            yield return null;
        }

        transformCache.localRotation = baseRotation;

        if (onFlipped != null)
        {
            onFlipped(transformCache);
        }

        Destroy(this);
    }
}
