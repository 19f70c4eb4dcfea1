using UnityEngine;

// The system messages of the main UI; they show once the game has started.
public class SystemMessageController : MonoBehaviour
{
    public bool IsStarted { get; private set; }

    public void SetStarted()
    {
        IsStarted = true;
    }
}
