using UnityEngine;

/// <summary>
/// Keeps a hit effect on its target while the target moves: the effect keeps the offset from the target it had
/// when it was placed.
/// </summary>
public class TrailingEffect : MonoBehaviour {
    private GameObject target;
    private Vector3 offset;
    private bool hasOffset;

    public void Init(GameObject targetObject) {
        target = targetObject;
        hasOffset = false;
    }

    void LateUpdate() {
        if (target == null)
            return;

        if (!hasOffset) {
            offset = transform.position - target.transform.position;
            hasOffset = true;
        }

        transform.position = target.transform.position + offset;
    }
}
