/*
 * Each frame, puts a UI object at the point above its actor, converted by UiProcedure for the
 * given screen type, then has SnapUiToOwnerLevel adjust it using UiHeight and the actor's level.
 * Initialize must be called first, because until then LateUpdate sees no actor and returns.
 * Subclasses supply Show, Hide and SetDepth. They may raise the point through YOffset and add
 * per-frame work in UpdateChild, which runs after the move.
 */
using UnityEngine;

// A UI that follows an actor's head on the texture of the screen the actor is in.
public abstract class HeadEventUIBase : MonoBehaviour
{
    // World units from the actor's feet to above its head.
    public float HeadHeight = 2.2f;

    protected Actor TargetActor;
    protected ScreenType ViewType;
    protected HeadEventType EventType;
    protected int BaseMinDepth;

    public virtual float UiHeight
    {
        get { return 0f; }
    }

    public virtual float YOffset
    {
        get { return 0f; }
    }

    public void Initialize(Actor targetActor, ScreenType viewType, HeadEventType eventType)
    {
        TargetActor = targetActor;
        ViewType = viewType;
        EventType = eventType;
        // An event type missing from the table leaves BaseMinDepth at 0, because TryGetValue sets
        // the out value to its default.
        ClientConstants.BaseMaxDepthOnTextures.TryGetValue(eventType, out BaseMinDepth);

        // The UI is placed at the actor's head before Show makes it visible.
        UpdatePosition();
        Show();
    }

    public abstract void SetDepth();

    public abstract void Show();

    public abstract void Hide();

    public void Remove()
    {
        Destroy(gameObject);
    }

    protected virtual void UpdateChild()
    {
    }

    void LateUpdate()
    {
        if (TargetActor == null)
            return;

        UpdatePosition();
        UpdateChild();
    }

    private void UpdatePosition()
    {
        // For example, HeadHeight 2.2 and YOffset 0 put the point 2.2 units above the actor's
        // position.
        Vector3 headPosition = TargetActor.Position + new Vector3(0f, HeadHeight + YOffset, 0f);
        transform.localPosition = UiProcedure.WorldToMainRenderTextureRelative(transform, ViewType, headPosition);
        UiProcedure.SnapUiToOwnerLevel(transform, UiHeight, TargetActor.ContainingLevel);
    }
}
