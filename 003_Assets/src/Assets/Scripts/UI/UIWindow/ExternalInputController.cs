/*
 * One persistent component polls the escape key each frame and sends it either to a single
 * replaceable handler or to GameInstance. Windows set the handler when they open and reset it when
 * they close. Only one handler is held, so a later Set replaces an earlier one, and a Reset clears
 * whatever is there.
 */
using System;
using UnityEngine;

// The device's back (escape) key: it runs the handler the top window set, else the game's own handling
// (GameInstance.OnEscapeKeyPressed: close the top window, or ask to quit).
public class ExternalInputController : MonoBehaviour
{
    private static ExternalInputController instance;

    private Action escapeKeyEvent;

    public static ExternalInputController Instance
    {
        // With no instance, a new GameObject carrying this component is made and kept across scene
        // loads.
        get
        {
            if (instance == null)
            {
                var holder = new GameObject("ExternalInputController");
                DontDestroyOnLoad(holder);
                instance = holder.AddComponent<ExternalInputController>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        // A component already in a scene becomes the instance only if none exists yet.
        if (instance == null)
        {
            instance = this;
        }
    }

    private void OnDestroy()
    {
        // Only the current instance clears the field, so the next Instance access builds a new
        // one.
        if (instance == this)
        {
            instance = null;
        }
    }

    public void SetEscapeKeyEvent(Action onEscapeKey)
    {
        escapeKeyEvent = onEscapeKey;
    }

    public void ResetEscapeKeyEvent()
    {
        escapeKeyEvent = null;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnEscapeKeyPressed();
        }
    }

    private void OnEscapeKeyPressed()
    {
        if (escapeKeyEvent != null)
        {
            // Handlers such as the popups' confirm methods reset the field while they run, so the
            // delegate is read into a local first.
            Action handler = escapeKeyEvent;
            handler();
            // When a handler exists, the game's own back-key handling is skipped.
            return;
        }

        GameInstance.OnEscapeKeyPressed();
    }
}
