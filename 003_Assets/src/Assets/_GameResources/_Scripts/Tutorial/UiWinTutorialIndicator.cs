/*
 * Marks the one button the tutorial allows. Init moves the indicator onto the collider's object
 * and sizes its own click area to that collider's center and size. While tween is set, Update
 * pulses the finger. A tap hides the indicator and passes false to the stored callback once.
 */
using System;
using UnityEngine;

// Points at the one button the tutorial lets be tapped, and takes the tap in its place.
public class UiWinTutorialIndicator : MonoBehaviour
{
    private const float pulsePeriod = 0.8f;

    public UIWidget Finger;
    public BoxCollider ClickArea;

    private Action<bool> callback;
    private bool tween;
    private float elapsed;

    public void Init(GameObject rootButton, ColliderTransform colliderTransform, Action<bool> callback, bool tween)
    {
        this.callback = callback;
        this.tween = tween;
        elapsed = 0f;

        gameObject.SetActive(true);
        transform.position = colliderTransform.ColliderObject.transform.position;
        ClickArea.center = colliderTransform.Center;
        ClickArea.size = colliderTransform.Size;
        Finger.alpha = 1f;
        Finger.transform.localScale = Vector3.one;
    }

    void Update()
    {
        if (!tween)
            return;

        elapsed += Time.unscaledDeltaTime;
        // The scale swings between 0.9 and 1.1 every 0.8 seconds. For example, at 0.2 s the sine
        // is 1, giving 1.1.
        float scale = 1f + 0.1f * Mathf.Sin(elapsed * 2f * Mathf.PI / pulsePeriod);
        Finger.transform.localScale = new Vector3(scale, scale, 1f);
    }

    void OnClick()
    {
        gameObject.SetActive(false);

        // The callback is cleared before it is called, so a second tap does nothing, and a new
        // Init from inside the callback keeps its own callback.
        var clicked = callback;
        callback = null;
        if (clicked != null)
            clicked(false);
    }
}
