using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The system messages of the main UI; they show once the game has started.
public class SystemMessageController : MonoBehaviour
{
    // How long each message stays.
    public float MessageSeconds = 2f;

    private readonly Queue<KeyValuePair<GameObject, Action>> pendingMessages = new Queue<KeyValuePair<GameObject, Action>>();
    private bool isShowing;

    public bool IsStarted { get; private set; }

    public void SetStarted()
    {
        IsStarted = true;
    }

    // Queues a message object (kept hidden until its turn): the messages show one at a time, each is then removed
    // and its onHidden called.
    public void PushMessage(GameObject message, Action onHidden)
    {
        message.SetActive(false);
        pendingMessages.Enqueue(new KeyValuePair<GameObject, Action>(message, onHidden));

        if (!isShowing)
        {
            StartCoroutine(ShowPendingMessages());
        }
    }

    private IEnumerator ShowPendingMessages()
    {
        isShowing = true;

        while (!IsStarted)
        {
            yield return null;
        }

        while (pendingMessages.Count > 0)
        {
            KeyValuePair<GameObject, Action> entry = pendingMessages.Dequeue();
            if (entry.Key != null)
            {
                entry.Key.SetActive(true);
                yield return new WaitForSeconds(MessageSeconds);
                Destroy(entry.Key);
            }

            if (entry.Value != null)
            {
                entry.Value();
            }
        }

        isShowing = false;
    }
}
