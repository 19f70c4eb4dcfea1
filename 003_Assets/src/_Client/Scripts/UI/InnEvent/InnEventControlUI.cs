/*
 * Shows and hides the overlay of an inn event. ReadyForEvent turns on the camera texture, and the
 * skip button only when a skip callback is given. CloseEvent undoes all of it. The callback is
 * held between these two calls.
 */
using System;
using UnityEngine;

// The UI of an inn event: the event camera's picture over the screen, a focus effect and the skip button.
public class InnEventControlUI : MonoBehaviour
{
    public UITexture CameraTargetTexture;
    public GameObject FocusEffect;
    public GameObject SkipButton;

    private Action skipCallback;

    public void SetTexture(RenderTexture texture)
    {
        CameraTargetTexture.mainTexture = texture;
    }

    public void ReleaseTexture()
    {
        CameraTargetTexture.mainTexture = null;
    }

    public void ReadyForEvent(Action skipCallback)
    {
        this.skipCallback = skipCallback;

        enabled = true;
        CameraTargetTexture.gameObject.SetActive(true);
        // With a null callback the skip button stays hidden, so the event can't be skipped.
        SkipButton.SetActive(skipCallback != null);
        HideFocusEffect();
    }

    public void CloseEvent()
    {
        skipCallback = null;

        HideFocusEffect();
        SkipButton.SetActive(false);
        CameraTargetTexture.gameObject.SetActive(false);
        enabled = false;
    }

    public void ShowFocusEffect()
    {
        FocusEffect.SetActive(true);
    }

    public void HideFocusEffect()
    {
        FocusEffect.SetActive(false);
    }

    public void OnSkipButtonClicked()
    {
        var callback = skipCallback;
        // The callback is cleared and the button hidden before the call, so a second click does
        // nothing. A callback that calls ReadyForEvent again keeps its new callback.
        skipCallback = null;
        SkipButton.SetActive(false);

        if (callback != null)
            callback();
    }
}
