using UnityEngine;

/// <summary>
/// A condition a window checks before going on (enough materials, gold ...):
/// whether it passes, and what to do when it does not.
/// </summary>
public abstract class ConditionBase : MonoBehaviour
{
    public abstract bool CanPass();

    public abstract void AfterFailure();
}
